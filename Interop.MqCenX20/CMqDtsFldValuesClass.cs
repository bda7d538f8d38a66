/*
 * Wraps a creatable COM class whose members mostly come in pairs with identical parameters. One
 * member of each pair carries the IMqDtsFldValues_ prefix and a fixed DispId; the other is
 * unprefixed. Each member is its own extern entry point, so the pairs do not forward to each other
 * on the managed side. Values are set and read as BSTR strings, keyed by field objects passed as
 * IDispatch pointers. The data can be supplied either as an IDispatch object or as one string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid(
        "D65C04FE-890A-4472-A000-35074DD4C7DA"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CMqDtsFldValuesClass : _CMqDtsFldValues, CMqDtsFldValues, MqCenInt.IMqDtsFldValues
    {
        /// <summary>
        /// The DispIds are the identifiers that late-bound callers use, and they must match the COM
        /// type's own entries. Changing one sends dispatch calls to a different member.
        /// </summary>
        [DispId(0x60030000)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern void IMqDtsFldValues_InitDict([In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object dctFieldValuesData);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030001)]
        public new virtual extern void IMqDtsFldValues_InitPropStr([In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFldValuesPropString);

        /// <summary>
        /// The returned BSTR becomes a new managed string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030002)]
        public new virtual extern string IMqDtsFldValues_ToString();

        /// <summary>
        /// strFieldValue and oFieldObject are ref [In, Out]: the caller's values are sent, then
        /// replaced by whatever the COM object writes back. Unlike the other boolean methods here,
        /// the result has no VariantBool attribute, so it uses the default bool marshalling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030003)]
        public new virtual extern bool IMqDtsFldValues_GetValue([In, MarshalAs(UnmanagedType.IDispatch)] object objField, [In, Out, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] ref string strFieldValue, [In, Out, Optional, MarshalAs(UnmanagedType.IDispatch)] ref object oFieldObject);

        /// <summary>
        /// bAddIfNeeded defaults to false, so SetValue(field, "x") from C# passes false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030005)]
        public new virtual extern bool IMqDtsFldValues_SetValue([In, MarshalAs(UnmanagedType.IDispatch)] object objField, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFieldValue, [In, Optional, DefaultParameterValue(false), MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)] bool bAddIfNeeded);

        /// <summary>
        /// Both arguments are required, and the VARIANT_BOOL result reads as true for any nonzero
        /// value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030006)]
        public new virtual extern bool IMqDtsFldValues_AddValue([In, MarshalAs(UnmanagedType.IDispatch)] object objField, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFieldValue);

        /// <summary>
        /// The result is a wrapper around the IDispatch the COM object returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)]
        [DispId(0x60030008)]
        public new virtual extern object IMqDtsFldValues_Dictionary();

        /// <summary>
        /// This takes the same parameters as IMqDtsFldValues_InitDict but has no DispId attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern void InitDict([In, MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)] object dctFieldValuesData);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern void InitPropStr([In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFldValuesPropString);

        /// <summary>
        /// Because this method is declared new rather than override, a call through an object-typed
        /// reference reaches Object.ToString instead of this COM method. To reach the COM method,
        /// call it through this class type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern string ToString();

        /// <summary>
        /// The same ref [In, Out] rules apply as in IMqDtsFldValues_GetValue, so both ref variables
        /// may hold new values after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool GetValue([In, MarshalAs(UnmanagedType.IDispatch)] object objField, [In, Out, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] ref string strFieldValue, [In, Out, Optional, MarshalAs(UnmanagedType.IDispatch)] ref object oFieldObject);

        /// <summary>
        /// As with the prefixed form, omitting bAddIfNeeded passes false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool SetValue([In, MarshalAs(UnmanagedType.IDispatch)] object objField, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFieldValue, [In, Optional, DefaultParameterValue(false), MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)] bool bAddIfNeeded);

        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool AddValue([In, MarshalAs(UnmanagedType.IDispatch)] object objField, [In, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strFieldValue);

        [return: MarshalAs(UnmanagedType.IDispatch, SafeArraySubType = VarEnum.VT_VARIANT)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern object Dictionary();

        /// <summary>
        /// This is the only member without a prefixed twin, and all three objects are required
        /// IDispatch pointers. The parameter name Object differs from the keyword object only by
        /// case, so it is a valid identifier and can be used as a named argument.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool IsUpdated([In, MarshalAs(UnmanagedType.IDispatch)] object objFieldDef, [In, MarshalAs(UnmanagedType.IDispatch)] object rs, [In, MarshalAs(UnmanagedType.IDispatch)] object Object);
    }
}
