/*
 * Base of the program's main windows.
 */
using MaterialSkin.Controls;

namespace WASender.zClasses
{
    public class MyMaterialPopOp : MaterialForm
    {
    }
}
