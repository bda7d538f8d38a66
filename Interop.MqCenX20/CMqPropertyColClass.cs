/*
 * Exposes a creatable COM class for a keyed collection of property objects. Each extern method is
 * forwarded by the runtime to the unmanaged object. ClassInterface None means no class interface
 * is generated, so COM clients reach these members only through the three interfaces listed.
 */
namespace MqCenX20
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Security.Permissions;

	[ComImport, TypeLibType((short) 2), Guid("0AB7667B-98EB-46AC-B740-78FCAB49C834"), ClassInterface((short) 0)]
	public class CMqPropertyColClass : _CMqPropertyCol, CMqPropertyCol, MqCenInt.IMqPropertyCol
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool Add([In] int lngKey, [In, MarshalAs(UnmanagedType.Interface)] MqCenInt.IMqProperty objProperty);
		/// <summary>
		/// MarshalAs Struct unpacks a VARIANT into object, so callers must check its runtime type;
		/// Keys returns its result the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object Items();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool Exists([In] int lngPropertyID);
		/// <summary>
		/// SpecialName marks this as a property getter, so it backs an Item property rather than
		/// acting as a plain method.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern MqCenInt.IMqProperty get_Item([In] int lngPropertyID);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool Copy([In, MarshalAs(UnmanagedType.Interface)] MqCenInt.IMqPropertyCol objSourcePropertyCol);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Remove([In] int lngKey);
		/// <summary>
		/// Both arguments cross as IDispatch, so any late-bound COM object can be passed. The bool
		/// is the COM method's own result.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool Load([In, MarshalAs(UnmanagedType.IDispatch)] object objPropertiesDef, [In, MarshalAs(UnmanagedType.IDispatch)] object objDataStore);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int get_Count();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object Keys();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object get_Dictionary();
	}
}
