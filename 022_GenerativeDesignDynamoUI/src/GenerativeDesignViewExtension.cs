using System;
using Dynamo.Wpf.Extensions;
using GenerativeDesign.Dynamo.PackAndGo;
using GenerativeDesign.Dynamo.UI.Messaging;
using GenerativeDesign.Dynamo.UI.ViewModels;
using GenerativeDesign.Dynamo.UI.Views;

namespace GenerativeDesign.Dynamo.UI
{
    /// <summary>
    /// The studies panel's view extension: when the editor is loaded it creates the studies manager, the checks'
    /// publisher and the panel's view models, then adds the panel to the editor's side bar.
    /// </summary>
    public class GenerativeDesignViewExtension : IViewExtension
    {
        public string Name => "Generative Design";

        public StudiesManager StudiesManager { get; private set; }

        public GenerativeDesignMainViewModel MainViewModel { get; private set; }

        private GraphEvaluationPublisher publisher;

        public void Loaded(ViewLoadedParams viewLoadedParams)
        {
            var dynamoViewModel = viewLoadedParams.DynamoViewModel;
            var model = dynamoViewModel.Model;
            StudiesManager = new StudiesManager(model, dynamoViewModel, model.CustomNodeManager, model.PreferenceSettings, model.PathManager, model.Logger);
            publisher = new GraphEvaluationPublisher(model, NotificationService.Instance);
            MainViewModel = new GenerativeDesignMainViewModel(NotificationService.Instance, new ThreadDispatcher(), StudiesManager);
            AddPanel(viewLoadedParams);
        }

        // The view is made in a method of its own: where WPF cannot load (Mono), only this step fails.
        private void AddPanel(ViewLoadedParams viewLoadedParams)
        {
            viewLoadedParams.AddToExtensionsSideBar(this, new GenerativeDesignMainView(MainViewModel));
        }

        public void Shutdown()
        {
        }

        public void Dispose()
        {
            MainViewModel?.Dispose();
            publisher?.Dispose();
            StudiesManager?.Dispose();
        }
    }
}
