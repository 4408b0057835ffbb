/*
 * Declares a COM-imported automation interface, bound by its GUID, that extends IGraphicsBuilder
 * with members for pages, library objects, object attributes, projects and page metadata. Strings
 * cross the COM boundary as BSTRs, which the marshaler converts to and from .NET strings. Several
 * members come in First/Next pairs that return one item per call through out parameters, so a
 * caller makes the First call before any Next call. With no InterfaceType attribute the interface
 * is dual, so early-bound calls go through the vtable and the order in which members are declared
 * matters.
 */
namespace GraphicsBuilder
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// An extended set of methods and properties of the graphics builder automation interface.
    /// </summary>
    [Guid("6E6B1CF1-73D9-40FA-BF54-DA82E3B6E01B")]
    [ComImport]
    public interface IGraphicsBuilder2 : IGraphicsBuilder
    {
        [DispId(1610743808)]
        bool Visible { get; set; }

        /// <summary>
        /// nResolution is a short, and PageResolution is a short-backed enum, so a value can be
        /// passed with a cast; for example, (short)PageResolution.Xga passes 3.
        /// </summary>
        [DispId(1610743810)]
        void PageNew([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrStyle, [MarshalAs(UnmanagedType.BStr), In] string bstrTemplate, [In] short nResolution, [In] bool bTitlebar, [In] bool bLinked);

        [DispId(1610743811)]
        void PageNewEx([In] short nPageType);

        [DispId(1610743813)]
        void PageOpen([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrFile);

        [DispId(1610743814)]
        void PageOpenEx([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrLibrary, [MarshalAs(UnmanagedType.BStr), In] string bstrElement, [In] short nPageType);

        [DispId(1610743816)]
        void PageSelectFirst();

        [DispId(1610743817)]
        void PageSelectNext();

        [DispId(1610743818)]
        void PageSave();

        [DispId(1610743819)]
        void PageSaveAs([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrFile);

        [DispId(1610743821)]
        void PageClose();

        [DispId(1610743825)]
        void PageNewLibrary([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrLibrary, [In] short nPageType);
        [DispId(1610743826)]
        void PageSelectFirstObject();

        [DispId(1610743827)]
        void PageSelectNextObject();

        [DispId(1610743832)]
        void PageSelectObject([In] short nAN);

        [DispId(1610743836)]
        void PageDeleteObject();

        [DispId(1610743837)]
        int PageActiveWindowHandle();

        /// <summary>
        /// Both coordinates are passed by reference and marshaled in and out, so the call
        /// overwrites the caller's variables. As shorts they can only hold values from -32768 to
        /// 32767.
        /// </summary>
        [DispId(1610743838)]
        void PageConvertWindowCoordinates([In, Out] ref short pnXPos, [In, Out] ref short pnYPos);

        [DispId(1610743839)]
        void PagePrint();

        [DispId(1610743842)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string PageName();

        [DispId(1610743859)]
        void LibraryObjectPlaceEx([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrLibrary, [MarshalAs(UnmanagedType.BStr), In] string bstrElement, [In] short nLibraryObjectType, [In] bool bLinked, [In] short nXPos, [In] short nYPos);

        /// <summary>
        /// Returns the first name/value pair through the two out strings. LibraryObjectNextProperty
        /// continues from that pair, so this call comes first.
        /// </summary>
        [DispId(1610743860)]
        void LibraryObjectFirstProperty([MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyName, [MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyValue);

        [DispId(1610743861)]
        void LibraryObjectNextProperty([MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyName, [MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyValue);

        [DispId(1610743862)]
        void LibraryObjectPutProperty([MarshalAs(UnmanagedType.BStr), In] string bstrPropertyName, [MarshalAs(UnmanagedType.BStr), In] string bstrPropertyValue);

        /// <summary>
        /// Takes the project, library and element that name the object directly. Its walk continues
        /// through LibraryObjectNextPropertyEx rather than LibraryObjectNextProperty.
        /// </summary>
        [DispId(1610743863)]
        void LibraryObjectFirstPropertyEx([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrLibrary, [MarshalAs(UnmanagedType.BStr), In] string bstrElement, [MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyName, [MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyValue);

        [DispId(1610743864)]
        void LibraryObjectNextPropertyEx([MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyName, [MarshalAs(UnmanagedType.BStr)] out string pbstrPropertyValue);

        [DispId(1610743924)]
        short AttributeX();

        [DispId(1610743925)]
        short AttributeY();

        [DispId(1610743926)]
        short AttributeExtentX();

        [DispId(1610743927)]
        short AttributeExtentY();

        [DispId(1610743933)]
        short AttributeAN();

        [DispId(1610743934)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string AttributeClass();

        [DispId(1610743986)]
        void ProjectSelect([MarshalAs(UnmanagedType.BStr), In] string bstrProject);

        [DispId(1610743987)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ProjectSelected();

        [DispId(1610743993)]
        void ProjectUpgradeAll();

        [DispId(1610744010)]
        void PageSelect([MarshalAs(UnmanagedType.BStr), In] string bstrBase, [MarshalAs(UnmanagedType.BStr), In] string bstrFile);

        [DispId(1610744027)]
        bool BreakLockMode { get; set; }

        /// <summary>
        /// The result is a SAFEARRAY of unsigned bytes handed back as System.Array, so each element
        /// is a byte.
        /// </summary>
        [DispId(1610744032)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI1)]
        Array PageGetThumbnailEx([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrLibrary, [MarshalAs(UnmanagedType.BStr), In] string bstrElement, [In] short nPageType);

        // Iterator functions, reads each object in the library.
        [DispId(1610744034)]
        void LibraryFirstObject([MarshalAs(UnmanagedType.BStr), In] string bstrProject, [MarshalAs(UnmanagedType.BStr), In] string bstrLibrary, [In] short objectType, [MarshalAs(UnmanagedType.BStr)] out string objectName);

        /// <summary>
        /// Continues the walk started by LibraryFirstObject, writing the next name into objectName.
        /// The objectType parameter there is a short, while ObjectType is int-backed, so it needs
        /// an explicit cast; for example, (short)ObjectType.Genie passes 1.
        /// </summary>
        [DispId(1610744035)]
        void LibraryNextObject([MarshalAs(UnmanagedType.BStr)] out string objectName);

        [DispId(1610809401)]
        void PropertiesAddMetadata([MarshalAs(UnmanagedType.BStr), In] string sMetaName, [MarshalAs(UnmanagedType.BStr), In] string sValue);

        [DispId(1610809404)]
        void PropertiesSelectMetadataByName([MarshalAs(UnmanagedType.BStr), In] string bstrName);

        /// <summary>
        /// Both the getter's return value and the setter's parameter are marshaled as BSTR, so the
        /// property reads and writes a .NET string.
        /// </summary>
        [DispId(1610809408)]
        string PropertiesMetadataValue { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// This property is read-only, since no setter is declared on the interface.
        /// </summary>
        [DispId(1610809415)]
        bool PageIsDirty { get; }
    }
}
