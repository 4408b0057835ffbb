using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Tells the editors that the undo/redo history of a frame changed.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels")]
    public class UndoRedoChanged : NotificationItemBase
    {
        [DataMember]
        public Guid FrameId { get; set; }
    }
}
