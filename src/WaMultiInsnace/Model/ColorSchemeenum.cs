/*
 * Lists the selectable interface colour schemes, each numbered implicitly by its position.
 */
namespace WaMultiInsnace.Model
{

    public enum ColorSchemeenum
    {
        /// <summary>
        /// Green is 0 and the default value; inserting or reordering members renumbers all later
        /// ones.
        /// </summary>
        Green,
        Red,
        Yellow,
        Blue,
        Amber,
        BlueGrey,
        Brown,
        Cyan,
        DeepOrange,
        DeepPurple,
        Grey,
        Indigo,
        LightBlue,
        Lime,
        Orange,
        Pink,
        Purple,
        Teal
        }
    }
