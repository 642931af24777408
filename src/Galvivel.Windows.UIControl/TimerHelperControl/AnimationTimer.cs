using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Galvivel.Windows.UIControl.TimerHelperControl
{
    /// <summary>
    /// 动画计时器：在界面线程上按固定间隔触发，给出已用时间和进度
    /// </summary>
    internal sealed class AnimationTimer : IDisposable
    {
        #region 字段

        private readonly Timer _timer;
        private readonly Stopwatch _watch = new Stopwatch();

        #endregion

        #region 构造

        /// <summary>
        /// 创建动画计时器
        /// </summary>
        /// <param name="interval">触发间隔（毫秒）</param>
        /// <param name="duration">动画时长，为零时一直运行直到 <see cref="Stop"/></param>
        public AnimationTimer(int interval, TimeSpan duration)
        {
            Duration = duration;
            // Intervals below 10 ms are raised to 10. The WinForms timer raises Tick on the UI
            // thread.
            _timer = new Timer { Interval = Math.Max(10, interval) };
            _timer.Tick += OnTimerTick;
        }

        #endregion

        #region 属性与事件

        /// <summary>
        /// 动画时长，为零时一直运行
        /// </summary>
        public TimeSpan Duration { get; }

        /// <summary>
        /// 是否正在运行
        /// </summary>
        public bool Running => _timer.Enabled;

        /// <summary>
        /// 自开始以来的时间
        /// </summary>
        public TimeSpan Elapsed => _watch.Elapsed;

        /// <summary>
        /// 进度 0~1（一直运行的动画恒为 0）
        /// </summary>
        public double Progress
        {
            get
            {
                // A zero or negative Duration always reports 0.
                if (Duration <= TimeSpan.Zero)
                {
                    return 0D;
                }
                // Clamped to 1 because the last tick can arrive after Duration has passed.
                return Math.Min(1D, _watch.Elapsed.TotalMilliseconds / Duration.TotalMilliseconds);
            }
        }

        /// <summary>
        /// 每次触发（界面线程）
        /// </summary>
        public event EventHandler Tick;

        #endregion

        #region 公共方法

        /// <summary>
        /// 从头开始计时
        /// </summary>
        public void Start()
        {
            // Restart sets elapsed time back to zero, so calling Start again replays from the
            // beginning.
            _watch.Restart();
            _timer.Start();
        }

        /// <summary>
        /// 停止计时
        /// </summary>
        public void Stop()
        {
            _timer.Stop();
            _watch.Stop();
        }

        /// <summary>
        /// 释放计时器
        /// </summary>
        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }

        #endregion

        #region 私有方法

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Stops before raising Tick. On the final tick, handlers then see Running false and
            // Progress 1.
            if (Duration > TimeSpan.Zero && _watch.Elapsed >= Duration)
            {
                Stop();
            }
            Tick?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
