using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace IncreaseCPU.Tests
{
    public class Form1Tests
    {
        private static object Field(Form1 form, string name)
        {
            return typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Pumps the form's own timers until mining has begun, returning each message the label showed.
        /// </summary>
        private static List<string> RunUntilMining(Form1 form)
        {
            Label label = form.Controls.OfType<Label>().Single();
            var shown = new List<string> { label.Text };
            // Only a guard against a sequence that never ends; the sequence itself takes about 6 s.
            Stopwatch guard = Stopwatch.StartNew();
            while (Field(form, "cpuCounter") == null && guard.Elapsed.TotalSeconds < 60)
            {
                Application.DoEvents();
                if (label.Text != shown.Last())
                    shown.Add(label.Text);
                Thread.Sleep(10);
            }
            return shown;
        }

        [Fact]
        public void StartShowsTitleControlsAndFirstMessage()
        {
            using (var form = new Form1())
            {
                Assert.Equal("CryptoMinerPro v1.0", form.Text);
                Assert.Single(form.Controls.OfType<ProgressBar>());
                Assert.Single(form.Controls.OfType<Chart>());
                Assert.Equal("Connecting to wallet...", form.Controls.OfType<Label>().Single().Text);
            }
        }

        [Fact]
        public void ConnectionSequenceStepsThroughMessagesThenMines()
        {
            using (var form = new Form1())
            {
                List<string> shown = RunUntilMining(form);
                Assert.Equal((string[])Field(form, "connMessages"), shown);
                Assert.NotNull(Field(form, "cpuCounter"));
            }
        }

        [Fact]
        public void MiningLoadsEveryProcessor()
        {
            using (var form = new Form1())
            {
                RunUntilMining(form);
                Process self = Process.GetCurrentProcess();
                TimeSpan cpuBefore = self.TotalProcessorTime;
                Stopwatch span = Stopwatch.StartNew();
                Thread.Sleep(2000);
                self.Refresh();
                double share = (self.TotalProcessorTime - cpuBefore).TotalMilliseconds
                    / (span.Elapsed.TotalMilliseconds * Environment.ProcessorCount);
                // Each thread is busy about 5/6 of the time, so the process uses most of every core.
                Assert.True(share > 0.5, $"CPU share {share:0.00}");
            }
        }

        [Fact]
        public void UpdateTickPlotsReadingAndKeepsSixtySecondWindow()
        {
            using (var form = new Form1())
            {
                MethodInfo tick = typeof(Form1).GetMethod("UpdateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                typeof(Form1).GetMethod("InitializeCpuMonitor", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                Chart chart = form.Controls.OfType<Chart>().Single();
                ProgressBar bar = form.Controls.OfType<ProgressBar>().Single();
                DataPointCollection points = chart.Series["CPU Usage"].Points;

                tick.Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Single(points);
                Assert.Equal(Math.Min(100, Math.Max(0, (int)points[0].Y)), bar.Value);

                for (int i = 1; i < 65; i++)
                    tick.Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal(60, points.Count);
                Assert.Equal(5, points[0].X);
                Assert.Equal(5, chart.ChartAreas[0].AxisX.Minimum);
                Assert.Equal(65, chart.ChartAreas[0].AxisX.Maximum);
            }
        }
    }
}
