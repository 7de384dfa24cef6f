// Stand-in for Tekla Structures' Open API (namespace Tekla.Structures): only what SyneRio calls.
namespace Tekla.Structures
{
    public class Identifier
    {
        public int ID;
    }

    public enum AutoDirectionTypeEnum
    {
        AUTODIR_DETAIL,
        AUTODIR_NA
    }

    public enum DetailTypeEnum
    {
        END,
        INTERMEDIATE,
        INTERMEDIATE_REVERSE
    }

    public enum PositionTypeEnum
    {
        BOX_PLANE
    }
}
