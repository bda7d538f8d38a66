/*
 * Wraps a creatable COM class with a single call that sends two objects as IDispatch pointers and
 * returns the COM object's result as an object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid("1E6918B8-F74E-4467-905F-2887C5A8190D"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CMqDefValsGeneratorClass : _CMqDefValsGenerator, CMqDefValsGenerator, MqCenInt.IMqDefValsGenerator
    {
        /// <summary>
        /// Both arguments are required, and the result is a wrapper around the returned IDispatch.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern object Generate([MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object dctFieldValuesData, [In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object oProject);
    }
}
