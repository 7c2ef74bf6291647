/*
 * Debounces text changes. Each change to Text restarts the injected timer, and TextStable fires
 * only when the timer ticks with no further change. The tick stops the timer, so one quiet period
 * raises the event once. Dispose detaches the tick handler and drops the timer.
 */
using System;
using System.Windows;
using Jaldanex.Guide.Ui.Tools;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Ui.CodeEditor
{
    public class TextStableEventArgs : RoutedEventArgs
    {
        public string Text { get; }

        public TextStableEventArgs(string text)
        {
            Text = text;
        }
    }

    public class TextStableTimer : IDisposable
    {
        private string _text;

        public event EventHandler TextStable;

        private IDispatcherTimer _timer;

        public string Text
        {
            get => _text;
            set
            {
                // Assigning the same text does not restart the wait.
                if (string.Equals(_text, value))
                {
                    return;
                }

                _text = value;
                OnTextUpdated();
            }
        }

        public TimeSpan Interval
        {
            get => _timer.Interval;
            set => _timer.Interval = value;
        }

        public TextStableTimer(IDispatcherTimer timer)
        {
            Precondition.IsNotNull(timer, nameof(timer));

            _timer = timer;
            // The default quiet period is half a second; it can be changed through Interval.
            _timer.Interval = TimeSpan.FromMilliseconds(500);
            _timer.Tick += TimerOnTick;
        }

        private void OnTextUpdated()
        {
            // After Dispose the timer is null, so later text updates are ignored.
            if (_timer == null)
            {
                return;
            }

            // Stopping and then starting begins the wait anew. With a 500 ms interval, edits at 0
            // ms and 300 ms give one tick at 800 ms.
            _timer.Stop();
            _timer.Start();
        }

        private void TimerOnTick(object sender, EventArgs e)
        {
            // Stopping before raising the event makes each quiet period raise TextStable only
            // once.
            _timer.Stop();
            TextStable?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Tick -= TimerOnTick;
            _timer = null;
        }
    }
}
