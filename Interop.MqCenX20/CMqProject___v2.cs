using System;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [Guid("1B2B4BE1-C90B-476F-A1AE-16439818B201")]
    public partial interface CMqProject___v2
    {
    }
}
