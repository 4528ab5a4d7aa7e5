using System;
using System.Windows.Forms;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// Waits on the UI thread until a condition holds, then calls a method once: every interval the timer asks
    /// <see cref="CheckMethod"/>; once it answers true, the timer stops and calls <see cref="CallMethod"/> with
    /// <see cref="CallMethodArgs"/>. A check never overlaps the previous one.
    /// </summary>
    public class SafeTimer
    {
        private readonly Timer timer;

        public Func<bool> CheckMethod { get; set; }
        public Action<object> CallMethod { get; set; }
        public object CallMethodArgs { get; set; }

        public SafeTimer(int interval)
        {
            this.timer = new Timer();
            this.timer.Interval = interval;
            this.timer.Tick += this.OnTick;
        }

        public void Start()
        {
            this.timer.Start();
        }

        public void Stop()
        {
            this.timer.Stop();
        }

        private void OnTick(object sender, EventArgs e)
        {
            this.timer.Stop();
            if (this.CheckMethod == null || this.CheckMethod())
            {
                this.timer.Dispose();
                if (this.CallMethod != null)
                    this.CallMethod(this.CallMethodArgs);
            }
            else
            {
                this.timer.Start();
            }
        }
    }
}
