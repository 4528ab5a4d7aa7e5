/*
 * Coordinates exporting the studies manager's current study: it owns an issues view model and an
 * export-options view model and decides when the export command may run. A study change from the
 * manager goes through SetCurrentStudy, which resets issues, options and the last result. Issue
 * updates and graph-evaluation notifications both end in a requery of the export command. That
 * command runs only with an empty issue list, no pending graph evaluation and no deny write rule
 * for the user's groups on the study folder. Running it stores an export result, from which
 * ExportStatus and ExportDirectory are derived.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using GenerativeDesign.Dynamo.Interfaces.Dispatcher;
using GenerativeDesign.Dynamo.Interfaces.Validation;
using GenerativeDesign.Dynamo.PackAndGo;
using GenerativeDesign.Dynamo.PackAndGo.Studies;
using GenerativeDesign.Dynamo.UI.Messaging;
using GenerativeDesign.Dynamo.UI.Messaging.Notifications;
using Microsoft.Practices.Prism.Commands;
using System.Windows;

namespace GenerativeDesign.Dynamo.UI.ViewModels
{
    /// <inheritdoc cref="IDisposable" />
    public sealed class GenerativeDesignMainViewModel : PropertyChangeNotification, IDisposable
    {
        private ExportViewModel exportViewModel;
        private IssuesViewModel issuesViewModel;
        private bool requiresGraphExecution;
        /// <summary>
        /// Null means no export result is shown; SetCurrentStudy and the reset command both set it
        /// back to null.
        /// </summary>
        private StudyExportResult? exportResult;
        private bool isValidStudy;
        private bool wasPreviouslyExported;
        private int issuesCount;
        private readonly INotificationService notifier;
        private readonly IThreadDispatcher dispatcher;
        private readonly StudiesManager studiesManager;

        /// <summary>
        /// Gets or sets the Export View model.
        /// </summary>
        public ExportViewModel ExportViewModel
        {
            get => this.exportViewModel;
            set => this.Set(ref this.exportViewModel, value, nameof(this.ExportViewModel));
        }

        /// <summary>
        /// Gets or sets the Issue View model.
        /// </summary>
        public IssuesViewModel IssuesViewModel
        {
            get => this.issuesViewModel;
            set => this.Set(ref this.issuesViewModel, value, nameof(this.IssuesViewModel));
        }

        /// <summary>
        /// Set from GraphNeedsEvaluationNotification; while true the export command is disabled, so
        /// a real change requeries it.
        /// </summary>
        public bool RequiresGraphExecution
        {
            get => this.requiresGraphExecution;
            set
            {
                if (this.Set(ref this.requiresGraphExecution, value, nameof(this.RequiresGraphExecution)))
                {
                    this.ExportStudyCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// ExportStatus and ExportDirectory read through this value, so a change also raises
        /// notifications for both.
        /// </summary>
        public StudyExportResult? ExportResult
        {
            get => this.exportResult;
            set
            {
                if(this.Set(ref this.exportResult, value, nameof(this.ExportResult)))
                {
                    this.RaisePropertyChanged(nameof(this.ExportStatus), nameof(this.ExportDirectory));
                }
            }
        }

        public bool IsValidStudy
        {
            get => this.isValidStudy;
            set
            {
                if(value == this.isValidStudy)
                {
                    return;
                }
                this.isValidStudy = value;
                this.RaisePropertyChanged(nameof(this.IsValidStudy));
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value flips: false to true stores true and
        /// notifies, while true to true or false to false returns at once.
        /// </summary>
        public bool WasPreviouslyExported
        {
            get => this.wasPreviouslyExported;
            set
            {
                if ((value && this.wasPreviouslyExported) ||
                    (!value && !this.wasPreviouslyExported))
                {
                    return;
                }
                if(value && !this.wasPreviouslyExported)
                {
                    this.wasPreviouslyExported = true;
                    this.RaisePropertyChanged(nameof(this.WasPreviouslyExported));
                    return;
                }
                this.wasPreviouslyExported = false;
                this.RaisePropertyChanged(nameof(this.WasPreviouslyExported));
            }
        }

        /// <summary>
        /// Null when there is no export result.
        /// </summary>
        public ExportStatus? ExportStatus => this.ExportResult?.Status;

        public string ExportDirectory => this.ExportResult?.Directory;
        /// <summary>
        /// Stores the count, then marks the current study's info as validated only when the count
        /// is zero, for example 0 gives true and 2 gives false. This write happens on every set,
        /// even when Set reports no change. With no current study only the count is stored.
        /// </summary>
        public int IssuesCount
        {
            get => this.issuesCount;
            set
            {
                this.Set(ref this.issuesCount, value, nameof(this.IssuesCount));
                var activeStudy = studiesManager.GetCurrentStudy();
                if(activeStudy == null)
                {
                    return;
                }
                activeStudy.Info.Validated = value == 0;
            }
        }


        /// <summary>
        /// Gets the Export study UI update command.
        /// </summary>
        public DelegateCommand ExportStudyCommand { get; private set; }

        /// <summary>
        /// Gets the Reset export study status command.
        /// </summary>
        public DelegateCommand ResetExportCommand { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="GenerativeDesignMainViewModel" /> class.</summary>
        /// <param name="notifier">A <see cref="INotificationService" /> instance.</param>
        /// <param name="dispatcher">An <see cref="IThreadDispatcher" /> instance.</param>
        /// <param name="studiesManager">An <see cref="StudiesManager" /> instance.</param>
        public GenerativeDesignMainViewModel(
            INotificationService notifier,
            IThreadDispatcher dispatcher,
            StudiesManager studiesManager)
        {
            this.notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            this.studiesManager = studiesManager ?? throw new ArgumentNullException(nameof(studiesManager));

            // Both child view models must exist before SetCurrentStudy, which resets the issues
            // view model and assigns the export view model's study.
            this.IssuesViewModel = new IssuesViewModel(this.notifier, this.dispatcher);
            this.ExportViewModel = new ExportViewModel(this.notifier);


            this.SetCurrentStudy(this.studiesManager.GetCurrentStudy());

            // Forwards the file-dependency packing option to other listeners as an
            // OnFileDependencyPacking message.
            this.ExportViewModel.PropertyChanged += OnFileDependencyPackingPropertyChanged;

            // Commands are created before notifications and events are registered because those
            // handlers call ExportStudyCommand.RaiseCanExecuteChanged.
            this.InitializeCommands();

            this.RegisterNotifications();
            this.RegisterEvents();
        }

        private void OnFileDependencyPackingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The export view model raises changes for several properties; only the packing flag
            // is forwarded.
            if (e.PropertyName == nameof(exportViewModel.FileDependencyPacking))
            {
                this.notifier.Send(new OnFileDependencyPacking(exportViewModel.FileDependencyPacking));
            }
        }

        private void RegisterNotifications()
        {
            this.notifier.Subscribe<GraphNeedsEvaluationNotification>(this.OnGraphNeedsEvaluationNotification);
        }

        private void UnregisterNotifications()
        {
            this.notifier.Unsubscribe<GraphNeedsEvaluationNotification>(this.OnGraphNeedsEvaluationNotification);
        }

        private void OnGraphNeedsEvaluationNotification(GraphNeedsEvaluationNotification n)
        {
            this.RequiresGraphExecution = n.NeedEvaluation;
        }

        private void SetCurrentStudy(Study study)
        {
            // A null study counts as invalid.
            this.IsValidStudy = study != null && study.IsValidStudy;
            this.IssuesViewModel.Reset();
            this.ExportViewModel.Study = study;
            // Clears the previous study's result so its status and directory are no longer shown.
            this.ExportResult = default;
            this.SetIssuesCount();
        }

        /// <summary>Initializes the commands.</summary>
        public void InitializeCommands()
        {
            this.ExportStudyCommand = new DelegateCommand(this.ExportStudyCommandExecute, this.ExportStudyCommandCanExecute);
            this.ResetExportCommand = new DelegateCommand(this.ResetExportCommandExecute);
        }

        /// <summary>
        /// Marks the study as validated, exports it into its own file's directory using the prune
        /// and packing options from the export view model, then raises StudyExported.
        /// </summary>
        private void ExportStudyCommandExecute()
        {
            var study = studiesManager.GetCurrentStudy();
            if (!study.Info.Validated)
            {
                study.Info.Validated = true;
            }

            var location = study.File.Directory;
            this.ExportResult = this.studiesManager.Export(this.studiesManager.GetCurrentStudy(), location, this.ExportViewModel.ClearSelection, this.ExportViewModel.FileDependencyPacking);
            this.StudyExported?.Invoke(this, study);

            // Order matters: WasPreviouslyExported takes the validity held before this export, and
            // only afterwards is IsValidStudy refreshed from the study.
            this.WasPreviouslyExported = this.IsValidStudy;
            this.IsValidStudy = study.IsValidStudy;
            
        }

        private bool ExportStudyCommandCanExecute()
        {
            // A null issue list disables export, as does any issue or a pending graph evaluation.
            var result = this.IssuesViewModel?.Issues != null && this.IssuesViewModel.Issues.Count == 0 && !this.RequiresGraphExecution;

            if (!result)
            {
                return false;
            }

            // Without a current study, a study file or a directory there is nowhere to export to.
            var directory = this.studiesManager.GetCurrentStudy()?.File?.Directory;
            if (directory == null)
            {
                return false;
            }

            try
            {
                // Reads inherited and explicit rules as SIDs. A rule matters only when its
                // identity is one of the current user's groups and it carries a write-type right.
                // The first such Deny rule disables export; Allow rules never change the result.
                var accessControlList = directory.GetAccessControl();
                WindowsIdentity currentUser = WindowsIdentity.GetCurrent();

                var accessRules = accessControlList.GetAccessRules(true, true, typeof(SecurityIdentifier));

                foreach (FileSystemAccessRule rule in accessRules)
                {
                    if (currentUser.Groups.Contains(rule.IdentityReference))
                    {
                        if (rule.FileSystemRights.HasFlag(FileSystemRights.Write) ||
                        rule.FileSystemRights.HasFlag(FileSystemRights.WriteAttributes) ||
                        rule.FileSystemRights.HasFlag(FileSystemRights.WriteData) ||
                        rule.FileSystemRights.HasFlag(FileSystemRights.AppendData) ||
                        rule.FileSystemRights.HasFlag(FileSystemRights.WriteData))
                        {
                            if (rule.AccessControlType == AccessControlType.Deny)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (SystemException)
            {
                // Any system error while reading the access rules, for example a directory that
                // cannot be read, leaves export disabled.
                result = false;
            }

            return result;
        }

        private void ResetExportCommandExecute()
        {
            // Hides the export status and directory by clearing the result.
            this.ExportResult = default;
        }

        /// <summary>
        /// Gets or sets the handler invoked after a study has been exported.
        /// </summary>
        public EventHandler<Study> StudyExported { get; set; }

        /// <summary>Registers the event handlers.</summary>
        public void RegisterEvents()
        {
            // Issue changes recompute the count and requery export; a study change from the
            // manager resets state through SetCurrentStudy.
            this.IssuesViewModel.IssuesUpdated += this.OnIssuesUpdated;
            this.studiesManager.CurrentStudyChanged += this.OnStudyChanged;
        }

        /// <summary>Unregisters the event handlers.</summary>
        public void UnregisterEvents()
        {
            // Besides detaching the handlers, this also disposes both child view models.
            this.IssuesViewModel.IssuesUpdated -= this.OnIssuesUpdated;
            this.studiesManager.CurrentStudyChanged -= this.OnStudyChanged;

            this.ExportViewModel.Dispose();
            this.IssuesViewModel.Dispose();
        }

        private void OnIssuesUpdated(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The count is refreshed first so the study's validated flag matches the new issue
            // list before the command is requeried.
            this.SetIssuesCount();
            this.ExportStudyCommand.RaiseCanExecuteChanged();
        }

        private void SetIssuesCount()
        {
            if(this.IssuesViewModel?.Issues == null)
            {
                this.IssuesCount = 0;
                return;
            }
            // Counts issues, not statuses: three issues with statuses Error, Error and
            // Warning give 3.
            this.IssuesCount = this.IssuesViewModel.Issues.Count;
        }

        private void OnStudyChanged(object sender, Study study)
        {
            // Each new current study, including null, goes through the same reset as at
            // construction.
            this.SetCurrentStudy(study);
        }

        /// <summary>Disposes the object.</summary>
        public void Dispose()
        {
            // Disposes the child view models, then detaches from the manager, the issues view
            // model and the notifier so this instance no longer receives their events.
            this.IssuesViewModel?.Dispose();            
            this.exportViewModel?.Dispose();            
            this.UnregisterEvents();
            this.UnregisterNotifications();
        }
    }
}
