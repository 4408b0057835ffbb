/*
 * Lets a folder report how many child folders go in each row and, as IUpdatable, be the target of
 * the Update command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using static JaldeMex.ProcessExpert.Core.Constants;


namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Folders within Project Navigator will need to indicate via this interface to indicate whether the
    /// child entities should pe placed in matrix form or tree form.
    /// </summary>
    [ServiceContract]
    public interface IFolderSettings : IUpdatable
    {
        [DataMember]
        int FolderPerRow { get; }
    }
}
