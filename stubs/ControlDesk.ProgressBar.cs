// Stand-in for the host application's library torneTec.ControlDesk.ProgressBar: progress windows, recording what they are asked.
using System.Collections.Generic;

namespace torneTec.ControlDesk.ProgressBar
{
    public enum StartBehavior
    {
        Default,
        AutomationMode,
    }

    public partial interface IProgressContext
    {
        bool IsCancelEnabled { get; set; }

        bool IsCancelVisible { get; set; }

        bool IsIndeterminate { get; set; }

        double Minimum { get; set; }

        double Maximum { get; set; }

        double Value { get; set; }

        string ValueText { get; set; }

        string Status { get; set; }

        string Title { get; set; }
    }

    public partial interface IProgressWindow
    {
        IProgressContext GetContext();

        void SafeClose();
    }

    public partial interface IProgressWindowFactory
    {
        IProgressWindow CreateProgressWindow(StartBehavior startBehavior);
    }

    /// <summary>
    /// A progress context that writes every change as "Name=value" into its log.
    /// </summary>
    public partial class ProgressContext : IProgressContext
    {
        private bool isCancelEnabled;
        private bool isCancelVisible;
        private bool isIndeterminate;
        private double minimum;
        private double maximum;
        private double value;
        private string valueText;
        private string status;
        private string title;

        public ProgressContext()
            : this(new List<string>())
        {
        }

        public ProgressContext(List<string> log)
        {
            Log = log;
        }

        public List<string> Log { get; }

        public bool IsCancelEnabled { get => isCancelEnabled; set => Record(nameof(IsCancelEnabled), isCancelEnabled = value); }

        public bool IsCancelVisible { get => isCancelVisible; set => Record(nameof(IsCancelVisible), isCancelVisible = value); }

        public bool IsIndeterminate { get => isIndeterminate; set => Record(nameof(IsIndeterminate), isIndeterminate = value); }

        public double Minimum { get => minimum; set => Record(nameof(Minimum), minimum = value); }

        public double Maximum { get => maximum; set => Record(nameof(Maximum), maximum = value); }

        public double Value { get => value; set => Record(nameof(Value), this.value = value); }

        public string ValueText { get => valueText; set => Record(nameof(ValueText), valueText = value); }

        public string Status { get => status; set => Record(nameof(Status), status = value); }

        public string Title { get => title; set => Record(nameof(Title), title = value); }

        private void Record(string name, object newValue)
        {
            Log.Add(name + "=" + newValue);
        }
    }

    /// <summary>
    /// A progress window: records its creation, every change of its context and its closing in one log.
    /// </summary>
    public partial class ProgressWindow : IProgressWindow
    {
        private readonly ProgressContext context;

        public ProgressWindow(StartBehavior startBehavior)
        {
            StartBehavior = startBehavior;
            context = new ProgressContext(Log);
            Log.Add("Shown");
        }

        public StartBehavior StartBehavior { get; }

        public List<string> Log { get; } = new List<string>();

        public IProgressContext GetContext()
        {
            return context;
        }

        public void SafeClose()
        {
            Log.Add("Closed");
        }
    }

    /// <summary>
    /// Creates progress windows and keeps every window it created.
    /// </summary>
    public partial class ProgressWindowFactory : IProgressWindowFactory
    {
        public List<ProgressWindow> Windows { get; } = new List<ProgressWindow>();

        public IProgressWindow CreateProgressWindow(StartBehavior startBehavior)
        {
            var window = new ProgressWindow(startBehavior);
            Windows.Add(window);
            return window;
        }
    }
}
