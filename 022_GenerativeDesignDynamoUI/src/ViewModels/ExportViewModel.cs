using System;
using System.IO;
using GenerativeDesign.Dynamo.PackAndGo.Studies;
using GenerativeDesign.Dynamo.UI.Messaging;
using GenerativeDesign.Dynamo.UI.Messaging.Notifications;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace GenerativeDesign.Dynamo.UI.ViewModels
{
    /// <inheritdoc cref="IDisposable" />
    public sealed class ExportViewModel : PropertyChangeNotification, IDisposable
    {
        private bool clearSelection;
        private bool fileDependencyPacking;
        private DirectoryInfo location;
        private Study study;
        private readonly INotificationService notifier;

        /// <summary>
        /// Gets a value indicating whether to prune non-required files from the study or not.
        /// </summary>
        public bool ClearSelection
        {
            get => this.clearSelection;
            set => this.Set(ref this.clearSelection, value, nameof(this.ClearSelection));
        }

        /// <summary>
        /// Determines whether the files used in file dependency 
        /// will be packed in Study export
        /// </summary>
        public bool FileDependencyPacking
        {
            get => this.fileDependencyPacking;
            set => this.Set(ref this.fileDependencyPacking, value, nameof(this.FileDependencyPacking));
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        public DirectoryInfo Location
        {
            get => this.location;
            set => this.Set(ref this.location, value, nameof(this.Location));
        }

        /// <summary>
        /// Gets or sets the study.
        /// </summary>
        public Study Study
        {
            get => this.study;
            set
            {
                // Description and StudyImage read through Study, so a new study must also refresh
                // both bindings.
                if (this.Set(ref this.study, value, nameof(this.Study)))
                {
                    this.RaisePropertyChanged(nameof(this.Description), nameof(this.StudyImage));
                }
            }
        }

        /// <summary>
        /// Gets or sets the study's description.
        /// </summary>
        public string Description
        {
            // Null when there is no study or it has no Info, so the editor shows empty rather than
            // failing.
            get => this.Study?.Info?.Description;
            set
            {
                // Edits are dropped while no study with Info is loaded, and an unchanged value
                // raises no notification.
                if (this.Study?.Info != null && this.Study.Info.Description != value)
                {
                    this.Study.Info.Description = value;
                    this.RaisePropertyChanged(nameof(this.Description));
                }
            }
        }

        /// <summary>
        /// Gets or sets the study's image.
        /// </summary>
        public BitmapImage StudyImage
        {
            get => this.Study?.Image;
            set
            {
                // With no study an image change has nowhere to go and is ignored.
                if(Study == null)
                {
                    return;
                }

                // Equals with nulls allowed, so clearing the image to null still counts as a
                // change.
                if (!Equals(value, Study.Image))
                {
                    this.Study.Image = value;
                    this.RaisePropertyChanged(nameof(this.StudyImage));
                }
            }
        }

        /// <summary>Initializes a new instance of the <see cref="ExportViewModel" /> class.</summary>
        /// <param name="notifier">A Notification Service instance.</param>
        public ExportViewModel(INotificationService notifier)
        {
            // The notifier is required; a null one fails here instead of at first use.
            this.notifier = notifier ?? throw new ArgumentNullException(nameof(notifier));
            this.InitializeCommands();
        }

        /// <summary>Initializes the commands.</summary>
        public void InitializeCommands()
        {
        }

        /// <summary>Disposes the object.</summary>
        public void Dispose()
        {
        }
    }
}
