/*
 * Supplies progress reporting for long operations: ProgressBarService hands out Progress objects,
 * ProgressWindowFactory adapts the progress-bar library's window factory to the BusNavigator
 * factory interface, and ProgressBarWindow drives one progress context. When a caller has set
 * ProgressContext, the service reports into that context instead of opening a window, saving its
 * settings first and restoring them when the wrapper is disposed. Otherwise a new window spanning
 * 0 to 100 is created and closed on disposal. The percent text is recomputed on every value
 * change.
 */
using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;
using torneTec.Common.Automation;
using torneTec.ControlDesk.ProgressBar;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ProgressbarService
{
    public class ProgressBarService : IProgressBarService
    {
        public ProgressBarService()
        {
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            serviceProvider.TryAddService(this, typeof(IProgressBarService));
        }

        /// <summary>
        /// When set, later Start calls report into this existing context rather than opening their
        /// own window.
        /// </summary>
        public IProgressContext ProgressContext { get; set; }

        private IProgressBarWindow GetOrCreateProgressBarWindow()
        {
            bool isAutomated = AutomationFlag.IsAutomated;
            // The factory is resolved on every call; the fully qualified name picks the
            // BusNavigator interface over the library one with the same name.
            torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService.IProgressWindowFactory factory = BusNavigatorServiceProvider.GetService<torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService.IProgressWindowFactory>();
            if (ProgressContext != null)
            {
                return factory.WrapExistingContext(ProgressContext);
            }

            return factory.CreateAndShow(0, 100, isAutomated);
        }

        public IProgress Start(int numberOfSteps, string description = null)
        {
            IProgress progress = null;
            try
            {
                // A SystemException from creating or labelling the window is swallowed, so Start
                // can return null, or a Progress whose label was not set.
                progress = new BusNavigatorConfigurationAdapter.Services.ProgressBarService.Progress(GetOrCreateProgressBarWindow());
                // A new window shows the description as its title; in a wrapped context it goes to
                // the status text so the host keeps its own title.
                if (ProgressContext == null)
                {
                    progress.Title = description;
                }
                else
                {
                    progress.Description = description;
                }
            }
            catch (SystemException)
            {
            }
            return progress;
        }

        public void Stop(IProgress progress)
        {
            // Expects a non-null progress.
            progress.Finished();
        }
    }

    internal class ProgressBarWindow : IProgressBarWindow, IDisposable
    {
        private readonly IProgressWindow window;
        private readonly IProgressContext progressContext;
        /// <summary>
        /// Copy of a wrapped context's settings so that Dispose can put them back; null for windows
        /// this class opened itself.
        /// </summary>
        private IProgressContext backupExististingContext;

        public ProgressBarWindow(IProgressWindow window, double minimum, double maximum)
        {
            this.window = window;
            this.progressContext = window.GetContext();
            // Cancel is disabled and hidden, and the bar starts at its minimum.
            this.progressContext.IsCancelEnabled = false;
            this.progressContext.IsCancelVisible = false;
            this.progressContext.Minimum = minimum;
            this.progressContext.Maximum = maximum;
            this.progressContext.Value = minimum;
        }

        public ProgressBarWindow(IProgressWindow window, bool isIndeterminate)
        {
            this.window = window;
            this.progressContext = window.GetContext();
            this.progressContext.IsCancelEnabled = false;
            this.progressContext.IsCancelVisible = false;
            // The indeterminate variant always uses a fixed range of 0 to 1.
            this.progressContext.IsIndeterminate = isIndeterminate;
            this.progressContext.Minimum = 0;
            this.progressContext.Maximum = 1;
            this.progressContext.Value = 0;
        }

        public ProgressBarWindow(IProgressContext progressContext)
        {
            // No window is owned here, so window stays null and Dispose only restores the saved
            // settings.
            backupExististingContext = new ProgressContext();
            CopyContextProperties(progressContext, backupExististingContext);
            this.progressContext = progressContext;
        }

        public bool IsIndeterminate
        {
            get
            {
                return progressContext.IsIndeterminate;
            }
            set
            {
                progressContext.IsIndeterminate = value;
            }
        }

        public string StatusText 
        {
            get
            {
                return progressContext.Status;
            }
            set
            {
                progressContext.Status = value;
            }
        }

        public string Title
        {
            get
            {
                return progressContext.Title;
            }
            set
            {
                progressContext.Title = value;
            }
        }

        public double Minimum
        {
            get
            {
                return progressContext.Minimum;
            }
        }

        public double Maximum
        {
            get
            {
                return progressContext.Maximum;
            }
        }

        public double Value
        {
            get
            {
                return progressContext.Value;
            }
            set
            {
                progressContext.Value = value;
                // Turns the value into a fraction of the range for the percent text: minimum 0,
                // maximum 100, value 25 gives 0.25 and "25 %". Convert.ToUInt32 rounds to the
                // nearest whole number and throws OverflowException below zero, so values more
                // than half a percent under Minimum are rejected.
                var absoluteValue = (value - progressContext.Minimum) / (progressContext.Maximum - progressContext.Minimum);
                progressContext.ValueText = $"{Convert.ToUInt32(absoluteValue * 100)} %";
            }
        }

        public void Dispose()
        {
            if (backupExististingContext != null)
            {
                // Puts back the caller's context settings and clears the backup so that a second
                // Dispose copies nothing.
                CopyContextProperties(backupExististingContext, progressContext);
                backupExististingContext = null;
            }

            // Only factory-created windows are closed; a wrapped context has none.
            window?.SafeClose();
        }

        private static void CopyContextProperties(IProgressContext source, IProgressContext destination)
        {
            destination.Value = source.Value;
            destination.Title = source.Title;
            destination.Maximum = source.Maximum;
            destination.Minimum = source.Minimum;
            destination.IsIndeterminate = source.IsIndeterminate;
            destination.Status = source.Status;
        }
    }

    internal class ProgressWindowFactory : torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService.IProgressWindowFactory
    {
        private readonly torneTec.ControlDesk.ProgressBar.IProgressWindowFactory factory;

        public ProgressWindowFactory(torneTec.ControlDesk.ProgressBar.IProgressWindowFactory factory)
        {
            this.factory = factory;
        }

        public IProgressBarWindow CreateAndShow(double minimum = 0, double maximum = 100, bool isAutomated = false)
        {
            // Automated runs open the window with StartBehavior.AutomationMode, others with the
            // default behaviour.
            var startBehavior = isAutomated ? StartBehavior.AutomationMode : StartBehavior.Default;
            return new ProgressBarWindow(this.factory.CreateProgressWindow(startBehavior), minimum, maximum);
        }

        public IProgressBarWindow CreateAndShowIndeterminate(bool isAutomated = false)
        {
            var startBehavior = isAutomated ? StartBehavior.AutomationMode : StartBehavior.Default;
            return new ProgressBarWindow(this.factory.CreateProgressWindow(startBehavior), true);
        }

        public IProgressBarWindow WrapExistingContext(torneTec.ControlDesk.ProgressBar.IProgressContext existingContext)
        {
            // Never opens a window; the wrapper saves the context's settings for restoration on
            // Dispose.
            return new ProgressBarWindow(existingContext);
        }
    }
}
