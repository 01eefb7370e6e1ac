/*
 * The chatbot window's constructor and the state its handlers share.
 */
using WASender;

namespace WaAutoReplyBot
{
    public partial class WaAutoReplyForm
    {
        private readonly WaSenderForm waSenderForm;

        /// <summary>Numbers saved to the exclusion list in this window.</summary>
        public int qtdExclusao;

        public WaAutoReplyForm(WaSenderForm waSenderForm)
        {
            this.waSenderForm = waSenderForm;
            InitializeComponent();
        }
    }
}
