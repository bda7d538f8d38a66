/*
 * Wraps a creatable COM class in a runtime-callable wrapper, so that new CMqDBLinkerClass()
 * creates the COM object registered under the class Guid. Each extern method passes its arguments
 * to that object as the marshalling attributes direct. Casting an instance to one of the listed
 * interfaces asks the COM object for that interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid(
        "B85A67FD-954B-45B5-B2E9-87391EAFC728"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CMqDBLinkerClass : _CMqDBLinker, CMqDBLinker, MqCenInt.IMqDBLinker
    {
        /// <summary>
        /// Both leading objects cross as IDispatch pointers, and the result returns as a
        /// VARIANT_BOOL. As a worked case, a C# call CreateDBLinks(stores, fields) passes 1 for
        /// lngDataViewID, false for blnAlwaysRefreshLinks, and Type.Missing for the last two object
        /// arguments. The COM object receives those two as missing-parameter VARIANTs.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool CreateDBLinks([In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object objDataStores, [In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object objFields, [In, Optional, DefaultParameterValue(1)] int lngDataViewID, [In, Optional, MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)] bool blnAlwaysRefreshLinks, [In, Optional, MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)] object varSearchFieldIDs, [In, Optional, MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)] object varSourceLinkDSTypes);

        /// <summary>
        /// Unlike CreateDBLinks, lngTargetDSType has no default and must always be given; only the
        /// refresh flag and varSourceLinkDSTypes can be left out.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool LinkTables([In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object objDataStores, [In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object rsTables, [In] int lngTargetDSType, [In, Optional, MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)] bool blnAlwaysRefreshLinks, [In, Optional, MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)] object varSourceLinkDSTypes);
    }
}
