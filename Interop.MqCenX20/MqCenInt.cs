/*
 * Declares COM interface types with only Guid and TypeLibType attributes and no members, an enum
 * with no members, and empty namespaces so that the names used elsewhere resolve. A reference
 * typed as one of these interfaces can be stored or passed on, but nothing can be called through
 * it.
 */
namespace MqCenInt
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("78B483F0-FD32-4492-94DB-A8E1CC7EF144"), TypeLibType((short) 0x10c0)]
    public interface IMqDataViewCol
    {
    }

    [ComImport, Guid("FE68A81F-EE46-4375-BA33-20CFA2BBAABC"), TypeLibType((short) 0x10c0)]
    public interface IMqBusinessRules
    {
    }

    [ComImport, Guid("3FE916D9-B963-4BF9-8384-CA58C62BFDBE"), TypeLibType((short) 0x10c0)]
    public interface IMqLogonMgr
    {
    }

    [ComImport, Guid("47B52FC8-1AAA-4F32-9658-6FFB5C65DBF4"), TypeLibType((short) 0x10c0)]
    public interface IMqPropertyCol
    {
    }

    [ComImport, Guid("98242729-1B54-44FE-888E-FD5C06B89286"), TypeLibType((short) 0x10c0)]
    public interface IMqProperty
    {
    }

    [ComImport, Guid("1AE36E58-9125-4F0B-A280-CA37E3197FE6"), TypeLibType((short) 0x10c0)]
    public interface IMqDBLinker
    {
    }

    [ComImport, Guid("B8358EF3-A5BA-4FF2-A4F5-E39974A6A06E"), TypeLibType((short) 0x10c0)]
    public interface IMqLocationMacroMgr
    {
    }

    [ComImport, Guid("4604028F-8719-4F8A-877B-96123618F912"), TypeLibType((short) 0x10c0)]
    public interface IMqDSLoader
    {
    }

    [ComImport, Guid("A92867A4-7D87-489E-8F90-BCDC8EEEC272"), TypeLibType((short) 0x10c0)]
    public interface IMqDefValsGenerator
    {
    }

    [ComImport, Guid("19513E19-0D03-4AF7-9B45-CF4C52B061A0"), TypeLibType((short) 0x10c0)]
    public interface IMqDtsFldValues
    {
    }

    [ComImport, Guid("FE539E00-5ED4-415D-8894-4019AA20F73B"), TypeLibType((short) 0x10c0)]
    public interface IMqCachedInput
    {
    }

    /// <summary>
    /// With no members, the only named value of cenRecordsMgrType is its default 0, and any other
    /// value must be produced by a cast from int.
    /// </summary>
    public enum cenRecordsMgrType
    {
    }
}
namespace MqQUANORAActionExec
{
}
namespace MqUtilsNET
{
}
namespace MqWebAdapter
{
}
