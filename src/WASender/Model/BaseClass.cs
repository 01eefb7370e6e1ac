/*
 * A MaterialSkin form base class that holds one Selenium web driver for any code to get or set.
 */
using MaterialSkin.Controls;
using OpenQA.Selenium;

namespace WASender.Model
{
    public class BaseClass : MaterialForm
    {
        private IWebDriver _driver;
        /// <summary>
        /// Starts null until assigned; this class never creates, quits or disposes the driver.
        /// </summary>
        public IWebDriver driver { get => _driver; set => _driver = value; }

        public BaseClass()
        {

        }

    }
}
