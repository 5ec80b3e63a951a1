// Stand-in for the host's framework: field types and convertors of user fields.
namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Definitions
{
    public enum SboFieldType
    {
        macc_Character
    }

    public enum SboFieldSubType
    {
        cst_None
    }
} //namespace

namespace Fensanix.Foundation.Data.Sbo.BusinessObjects.Convertors
{
    /// <summary>
    /// Converts a Y/N field to a boolean.
    /// </summary>
    public class SboBooleanConvertor
    {
    } //class
} //namespace
