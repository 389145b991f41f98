using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Timer = System.Windows.Forms.Timer;

namespace IncreaseCPU
{
    /// <summary>
    /// CryptoMinerPro – a cryptocurrency mining simulator with cyber‑style UI.
    /// </summary>
    public class Form1 : Form
    {
        private PerformanceCounter cpuCounter;
        private Timer updateTimer;
        private Timer connectionTimer;
        private ProgressBar cpuBar;
        private Chart cpuChart;
        private Label statusLabel;

        private int timeIndex = 0;
        private int workDurationMs = 5;
        private int restDurationMs = 1;

        // Simulated connection sequence
        private int connStep = 0;
        private readonly string[] connMessages = new string[]
        {
            "Connecting to wallet...",
            "Wallet connected",
            "Connecting to mining pool...",
            "Mining pool connected",
            "Initializing miner modules...",
            "Miner started"
        };

        public Form1()
        {
            // Set title and window size
            Text = "CryptoMinerPro v1.0";
            ClientSize = new Size(800, 500);
            BackColor = Color.Black;

            // The controls and timers must exist before StartConnectionSequence sets the label and
            // starts the timer.
            SetupFormControls();
            StartConnectionSequence();
        }

        private void SetupFormControls()
        {
            // Status label for cyber‑style messages
            statusLabel = new Label
            {
                Text = "",  // will be set dynamically
                Font = new Font("Consolas", 14, FontStyle.Regular),
                ForeColor = Color.Lime,
                BackColor = Color.Black,
                AutoSize = false,
                TextAlign = ContentAlignment.MiddleLeft,
                Size = new Size(740, 30),
                Location = new Point(20, 20)
            };
            Controls.Add(statusLabel);

            // Progress bar (neon red)
            cpuBar = new ProgressBar
            {
                Location = new Point(20, 60),
                Size = new Size(740, 30),
                Minimum = 0,
                Maximum = 100,
                Style = ProgressBarStyle.Continuous,
                ForeColor = Color.Red,
                BackColor = Color.DarkRed
            };
            Controls.Add(cpuBar);

            // Chart area
            cpuChart = new Chart
            {
                Location = new Point(20, 100),
                Size = new Size(740, 350),
                BackColor = Color.Black
            };
            ChartArea ca = new ChartArea("CPU Area");
            ca.BackColor = Color.Black;
            ca.AxisX.Title = "Time (seconds)";
            ca.AxisX.LabelStyle.ForeColor = Color.Red;
            ca.AxisX.MajorGrid.LineColor = Color.DarkRed;
            ca.AxisY.Title = "CPU Usage (%)";
            ca.AxisY.LabelStyle.ForeColor = Color.Red;
            ca.AxisY.MajorGrid.LineColor = Color.DarkRed;
            cpuChart.ChartAreas.Add(ca);
            Series s = new Series("CPU Usage")
            {
                ChartType = SeriesChartType.Line,
                XValueType = ChartValueType.Int32,
                YValueType = ChartValueType.Double,
                Color = Color.Red
            };
            cpuChart.Series.Add(s);
            Controls.Add(cpuChart);

            // Timers
            updateTimer = new Timer { Interval = 1000 };
            updateTimer.Tick += UpdateTimer_Tick;

            connectionTimer = new Timer { Interval = 1000 };
            connectionTimer.Tick += ConnectionTimer_Tick;
        }

        /// <summary>
        /// Starts and then simulates a sequence of “connection” messages before mining.
        /// </summary>
        private void StartConnectionSequence()
        {
            connStep = 0;
            statusLabel.Text = connMessages[connStep];
            connectionTimer.Start();
        }

        private void ConnectionTimer_Tick(object sender, EventArgs e)
        {
            // The first message is already shown at start, so each tick moves to the next one.
            // With six messages, mining begins on the sixth tick, about 6 s in.
            connStep++;
            if (connStep < connMessages.Length)
            {
                statusLabel.Text = connMessages[connStep];
            }
            else
            {
                connectionTimer.Stop();
                // Leaves the final message on screen once the sequence is over.
                statusLabel.Text = connMessages[connMessages.Length - 1];
                // The counter and its update timer are started before the load threads, so the
                // chart tracks the load from its start.
                InitializeCpuMonitor();
                StartCpuStressThreads();
            }
        }

        private void InitializeCpuMonitor()
        {
            cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            // The first NextValue call on a rate counter always returns 0, so it is read once here
            // to make the first timer tick show a real value.
            cpuCounter.NextValue();
            updateTimer.Start();
        }

        private void StartCpuStressThreads()
        {
            // One thread per logical processor, so every core is loaded.
            int coreCount = Environment.ProcessorCount;
            for (int i = 0; i < coreCount; i++)
            {
                Thread t = new Thread(StressCpu)
                {
                    IsBackground = true,
                    Name = $"CPU-Stress-{i}"
                };
                t.Start();
            }
        }

        private void StressCpu()
        {
            while (true)
            {
                Stopwatch sw = Stopwatch.StartNew();
                // Each pass spins for 5 ms and then sleeps for 1 ms, so each thread keeps its core
                // busy about 5/6 of the time (roughly 83%).
                while (sw.ElapsedMilliseconds < workDurationMs)
                {
                    double x = DateTime.Now.Ticks % 1234;
                    x = Math.Sqrt(x);
                }
                sw.Stop();
                // The sleep gives the core back briefly, so the UI thread and the rest of the
                // system still get scheduled.
                Thread.Sleep(restDurationMs);
            }
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            float cpuPct = cpuCounter.NextValue();
            int roundedCpu = (int)Math.Round(cpuPct);
            // ProgressBar.Value throws outside Minimum..Maximum, and the counter reading can go
            // past 100, so it is clamped to 0..100.
            cpuBar.Value = Math.Min(100, Math.Max(0, roundedCpu));

            var pts = cpuChart.Series["CPU Usage"].Points;
            pts.AddXY(timeIndex++, roundedCpu);
            // With a 1 s tick, 60 points keeps a one-minute window, dropping the oldest point.
            if (pts.Count > 60)
                pts.RemoveAt(0);

            ChartArea ca = cpuChart.ChartAreas[0];
            // Slides the X axis with the data. For example, timeIndex 75 gives a range of 15..75,
            // and before 60 ticks the axis starts at 0.
            ca.AxisX.Minimum = Math.Max(0, timeIndex - 60);
            ca.AxisX.Maximum = timeIndex;
        }
    }
}
