/*
 * Base of the program's main windows.
 */
using WASender.Model;

namespace WASender.zClasses
{
    /// <summary>Its driver is Chrome's when the browser runs through Selenium (browserType 1).</summary>
    public class MyMaterialPopOp : BaseClass
    {
    }
}
