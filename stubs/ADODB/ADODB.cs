// Stand-in for the ADODB interop assembly (ActiveX Data Objects 2.8): the types and members the project uses.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ADODB
{
    /// <summary>
    /// _Connection declares only Execute in this stub, unlike the interop, which also has Open,
    /// Close, ConnectionString and more.
    /// </summary>
    [ComImport, Guid("00001550-0000-0010-8000-00AA006D2EA4"), TypeLibType((short) 0x10c0)]
    public interface _Connection
    {
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Recordset Execute([In, MarshalAs(UnmanagedType.BStr)] string CommandText, [MarshalAs(UnmanagedType.Struct)] out object RecordsAffected, [In] int Options = -1);
    }

    /// <summary>
    /// Connection has no CoClass attribute in this stub, unlike the interop, so new Connection()
    /// does not compile; instances come from ConnectionClass.
    /// </summary>
    [ComImport, Guid("00001550-0000-0010-8000-00AA006D2EA4")]
    public interface Connection : _Connection
    {
    }

    /// <summary>
    /// _Recordset keeps only these members in this stub; the interop's MoveFirst, RecordCount,
    /// Delete and others are absent.
    /// </summary>
    [ComImport, Guid("00001556-0000-0010-8000-00AA006D2EA4"), TypeLibType((short) 0x1040)]
    public interface _Recordset
    {
        [DispId(0x3ee)]
        bool EOF { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3ee)] get; }
        [DispId(0)]
        Fields Fields { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] get; }
        [DispId(0x3f4), MethodImpl(MethodImplOptions.InternalCall)]
        void AddNew([In, Optional, MarshalAs(UnmanagedType.Struct)] object FieldList, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Values);
        [DispId(0x3f6), MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
        [DispId(0x3f7), MethodImpl(MethodImplOptions.InternalCall)]
        void MoveNext();
        [DispId(0x3fe), MethodImpl(MethodImplOptions.InternalCall)]
        void Open([In, Optional, MarshalAs(UnmanagedType.Struct)] object Source, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ActiveConnection, [In] CursorTypeEnum CursorType = CursorTypeEnum.adOpenUnspecified, [In] LockTypeEnum LockType = LockTypeEnum.adLockUnspecified, [In] int Options = -1);
        [DispId(0x406)]
        object Filter { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x406)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x406)] set; }
        [DispId(0x407), MethodImpl(MethodImplOptions.InternalCall)]
        void Update([In, Optional, MarshalAs(UnmanagedType.Struct)] object Fields, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Values);
        [DispId(0x41c), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetString([In] StringFormatEnum StringFormat = StringFormatEnum.adClipString, [In] int NumRows = -1, [In, MarshalAs(UnmanagedType.BStr)] string ColumnDelimeter = "", [In, MarshalAs(UnmanagedType.BStr)] string RowDelimeter = "", [In, MarshalAs(UnmanagedType.BStr)] string NullExpr = "");
    }

    [ComImport, Guid("00001556-0000-0010-8000-00AA006D2EA4"), CoClass(typeof(RecordsetClass))]
    public interface Recordset : _Recordset
    {
    }

    [ComImport, Guid("00000564-0000-0010-8000-00AA006D2EA4"), TypeLibType((short) 0x1040)]
    public interface Fields
    {
        [DispId(0)]
        Field this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] get; }
    }

    [ComImport, Guid("00000569-0000-0010-8000-00AA006D2EA4"), TypeLibType((short) 0x1040)]
    public interface Field
    {
        [DispId(0)]
        object Value { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] set; }
    }

    [ComImport, Guid("00000565-0000-0010-8000-00AA006D2EA4"), TypeLibType((short) 0x1040)]
    public interface _Stream
    {
        [DispId(3)]
        int Position { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] set; }
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        void Open([In, Optional, MarshalAs(UnmanagedType.Struct)] object Source, [In] ConnectModeEnum Mode = ConnectModeEnum.adModeUnknown, [In] StreamOpenOptionsEnum Options = StreamOpenOptionsEnum.adOpenStreamUnspecified, [In, MarshalAs(UnmanagedType.BStr)] string UserName = "", [In, MarshalAs(UnmanagedType.BStr)] string Password = "");
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        void WriteText([In, MarshalAs(UnmanagedType.BStr)] string Data, [In] StreamWriteEnum Options = StreamWriteEnum.adWriteChar);
    }

    [ComImport, Guid("00000565-0000-0010-8000-00AA006D2EA4"), CoClass(typeof(StreamClass))]
    public interface Stream : _Stream
    {
    }

    public enum CursorTypeEnum
    {
        adOpenUnspecified = -1,
        adOpenKeyset = 1,
        adOpenStatic = 3
    }

    public enum LockTypeEnum
    {
        adLockUnspecified = -1,
        adLockReadOnly = 1,
        adLockOptimistic = 3
    }

    public enum CommandTypeEnum
    {
        adCmdText = 1
    }

    public enum StringFormatEnum
    {
        adClipString = 2
    }

    public enum StreamWriteEnum
    {
        adWriteChar = 0
    }

    public enum ConnectModeEnum
    {
        adModeUnknown = 0
    }

    public enum StreamOpenOptionsEnum
    {
        adOpenStreamUnspecified = -1
    }
}
