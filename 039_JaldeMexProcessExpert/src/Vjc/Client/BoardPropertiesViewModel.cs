/*
 * Keeps a board's properties pane titled after the board's identifier. The constructor casts the
 * view model and its model, builds the title and subscribes to the board's PropertyChanged.
 * Cleanup removes that handler before running base cleanup.
 */
using JaldeMex.ProcessExpert.ClientEssentials.Configuration;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using System.ComponentModel;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
   public class BoardPropertiesViewModel : PropertiesFrameContent
   {
      private readonly BoardViewModel boardViewModel;

      public BoardPropertiesViewModel(IViewModel viewModel) : base(viewModel)
      {
         // Throws InvalidCastException unless the view model is a BoardViewModel whose model is a
         // CommunicationBoard.
         this.boardViewModel = (BoardViewModel)viewModel;
         this.PropertiesTitle = string.Format(CultureInfo.CurrentCulture,
               CommonResources.Resources.TextResources.LabelPropertiesWithParam,
               ((Project.CommunicationBoard)viewModel.Model).Identifier);

         ((Project.CommunicationBoard)viewModel.Model).PropertyChanged += this.OnBoardPropertiesChanged;
      }

      private void OnBoardPropertiesChanged(object sender, PropertyChangedEventArgs e)
      {     
         // Only an Identifier change affects the titles, and the literal must match the property
         // name exactly.
         if (e.PropertyName == "Identifier")
            {               
               this.PropertiesTitle = string.Format(CultureInfo.CurrentCulture,
                  CommonResources.Resources.TextResources.LabelPropertiesWithParam,
                  ((Project.CommunicationBoard)this.boardViewModel.Model).Identifier);
               // Title takes the bare identifier, while PropertiesTitle wraps it in the localized
               // label.
               this.Title = ((Project.CommunicationBoard)this.boardViewModel.Model).Identifier;
            }
      }

      protected override void CleanUpmanagedResources()
      {
         ((Project.CommunicationBoard)this.boardViewModel.Model).PropertyChanged -= this.OnBoardPropertiesChanged;
         // Removing the handler first stops the board model from keeping a reference to this pane.
         base.CleanUpmanagedResources();
      }
   }
}
