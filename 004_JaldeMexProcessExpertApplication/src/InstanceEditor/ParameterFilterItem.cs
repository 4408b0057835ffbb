namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
   /// <summary>
   /// Filter Item that can be applied on Instance Editor treeview.
   /// </summary>
   public enum ParameterFilterItem
   {
      /// <summary>
      /// Values follow declaration order, so reordering members changes their numbers.
      /// </summary>
      Editable,
      Modified,
      ShowChildParameters
   }
}
