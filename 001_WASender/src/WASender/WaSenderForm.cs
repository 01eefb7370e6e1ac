namespace WASender { public class WaSenderForm : System.Windows.Forms.Form { } }
