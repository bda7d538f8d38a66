/*
 * Wraps a creatable COM class that exposes members of two interfaces side by side: string
 * resolution, location macros, a load call and several properties. Every method and accessor is
 * extern, so each call or property access goes to the COM object. The class has no fields, and any
 * state behind the properties lives in that object. Strings cross as BSTRs, and objects cross as
 * IDispatch pointers, interface pointers or VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    /// <summary>
    /// Creating an instance with new fails with a COMException when no COM server is registered for
    /// this class Guid.
    /// </summary>
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid(
        "DCAC28B9-0E64-4DB4-B93B-D5924751430B"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CMqDSLoaderClass : _CMqDSLoader, CMqDSLoader, MqCenInt.IMqLocationMacroMgr, MqCenInt.IMqDSLoader
    {
        /// <summary>
        /// All four strings are required and are marshalled as BSTRs; a null C# string is passed as
        /// a null BSTR, not as an empty one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern string ResolveValidLocation([In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strLocation, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strAlternativeLocation, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFileName, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strComputerName);

        /// <summary>
        /// objParam travels as a bare IDispatch pointer rather than a VARIANT, so a managed object
        /// passed here is reached by the COM side through its COM-callable wrapper.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern string Resolve([In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strPathExpression, [In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object objParam);

        /// <summary>
        /// Each get and each set is a separate COM call, so reading after a set returns whatever
        /// the COM object reports at that moment.
        /// </summary>
        public virtual extern string MacroClientLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            get;
            // The [In] setter parameter sends the string to the COM object only; nothing flows
            // back to the caller through the setter.
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            set;
        }

        public virtual extern string MacroServerLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            set;
        }

        /// <summary>
        /// No accessor here touches another property, so setting this pair leaves the macro pair
        /// above unchanged on the managed side; any link between them is up to the COM object.
        /// </summary>
        public virtual extern string ClientLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            set;
        }

        public virtual extern string ServerLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
            set;
        }

        /// <summary>
        /// varParam may be omitted, in which case Type.Missing crosses as a missing-parameter
        /// VARIANT. The VARIANT_BOOL result becomes a C# bool, with zero read as false and any
        /// other value as true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool ReplaceWithMacros([In, MarshalAs(UnmanagedType.IDispatch)] object objSourceLocation, [In, Optional, MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)] object varParam);

        /// <summary>
        /// The returned BSTR becomes a new managed string, and a null BSTR result comes back as
        /// null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern string ConvertLocationToMacro([In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strLocation, [In, Optional, MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)] object varParam);

        /// <summary>
        /// None of the four arguments is optional, and both objects are passed as IDispatch
        /// pointers rather than VARIANTs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool Load([In, MarshalAs(UnmanagedType.IDispatch)] object recDataStoresInfo, [In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object objDataStores, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strLoggedInUserName, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strLoggedInPassword);

        /// <summary>
        /// The int crosses as a plain 32-bit value with no conversion, so the full signed range
        /// passes through unchanged.
        /// </summary>
        public virtual extern int DSAttributes
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// Setting hands the COM object an IDispatch reference, not a copy, so later changes to the
        /// object set here are seen by the COM side. Getting wraps whatever IDispatch the COM
        /// object returns.
        /// </summary>
        public virtual extern object Parameters
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// This property is marshalled as UnmanagedType.Interface, so the pointer crosses as
        /// IMqLocationMacroMgr itself rather than as IDispatch. Any object set here must support
        /// that interface.
        /// </summary>
        public virtual extern MqCenInt.IMqLocationMacroMgr LocationMacros
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// This works like Parameters: the set passes a reference and the get wraps what comes
        /// back, with no managed-side storage between the two.
        /// </summary>
        public virtual extern object ReferencedDataStores
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
    }
}
