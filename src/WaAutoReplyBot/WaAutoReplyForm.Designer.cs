namespace WaAutoReplyBot
{
    partial class WaAutoReplyForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabRegras = new System.Windows.Forms.TabControl();
            this.tabPageRegras1 = new System.Windows.Forms.TabPage();
            this.gridRulesets1 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras2 = new System.Windows.Forms.TabPage();
            this.gridRulesets2 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras3 = new System.Windows.Forms.TabPage();
            this.gridRulesets3 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras4 = new System.Windows.Forms.TabPage();
            this.gridRulesets4 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras5 = new System.Windows.Forms.TabPage();
            this.gridRulesets5 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras6 = new System.Windows.Forms.TabPage();
            this.gridRulesets6 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras7 = new System.Windows.Forms.TabPage();
            this.gridRulesets7 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras8 = new System.Windows.Forms.TabPage();
            this.gridRulesets8 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras9 = new System.Windows.Forms.TabPage();
            this.gridRulesets9 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras10 = new System.Windows.Forms.TabPage();
            this.gridRulesets10 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras11 = new System.Windows.Forms.TabPage();
            this.gridRulesets11 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras12 = new System.Windows.Forms.TabPage();
            this.gridRulesets12 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras13 = new System.Windows.Forms.TabPage();
            this.gridRulesets13 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras14 = new System.Windows.Forms.TabPage();
            this.gridRulesets14 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras15 = new System.Windows.Forms.TabPage();
            this.gridRulesets15 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras16 = new System.Windows.Forms.TabPage();
            this.gridRulesets16 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras17 = new System.Windows.Forms.TabPage();
            this.gridRulesets17 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras18 = new System.Windows.Forms.TabPage();
            this.gridRulesets18 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras19 = new System.Windows.Forms.TabPage();
            this.gridRulesets19 = new System.Windows.Forms.DataGridView();
            this.tabPageRegras20 = new System.Windows.Forms.TabPage();
            this.gridRulesets20 = new System.Windows.Forms.DataGridView();
            this.optExclusao = new MaterialSkin.Controls.MaterialCheckbox();
            this.optNaoResponderLista = new MaterialSkin.Controls.MaterialCheckbox();
            this.optNaoResponderListaBloqueados = new MaterialSkin.Controls.MaterialCheckbox();
            this.chkEscolherContas = new MaterialSkin.Controls.MaterialCheckbox();
            this.optMultiChatBots = new MaterialSkin.Controls.MaterialCheckbox();
            this.cboRevisao = new System.Windows.Forms.ComboBox();
            this.btnChatBot = new System.Windows.Forms.Button();
            this.materialButton3 = new System.Windows.Forms.Button();
            this.btnCacheBot = new System.Windows.Forms.Button();
            this.materialCard2 = new System.Windows.Forms.Panel();
            this.dgIdTabRobo = new System.Windows.Forms.DataGridView();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgIdTabRobo)).BeginInit();
            this.SuspendLayout();
            // 
            // tabRegras
            // 
            this.tabRegras.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.tabPageRegras1,
            this.tabPageRegras2,
            this.tabPageRegras3,
            this.tabPageRegras4,
            this.tabPageRegras5,
            this.tabPageRegras6,
            this.tabPageRegras7,
            this.tabPageRegras8,
            this.tabPageRegras9,
            this.tabPageRegras10,
            this.tabPageRegras11,
            this.tabPageRegras12,
            this.tabPageRegras13,
            this.tabPageRegras14,
            this.tabPageRegras15,
            this.tabPageRegras16,
            this.tabPageRegras17,
            this.tabPageRegras18,
            this.tabPageRegras19,
            this.tabPageRegras20});
            this.tabRegras.Location = new System.Drawing.Point(12, 30);
            this.tabRegras.Name = "tabRegras";
            this.tabRegras.Size = new System.Drawing.Size(390, 260);
            // 
            // tabPageRegras1
            // 
            this.tabPageRegras1.Controls.Add(this.gridRulesets1);
            this.tabPageRegras1.Name = "tabPageRegras1";
            this.tabPageRegras1.Text = "1";
            // 
            // gridRulesets1
            // 
            this.gridRulesets1.ColumnCount = 2;
            this.gridRulesets1.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets1.Columns[1].HeaderText = "Resposta";
            this.gridRulesets1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets1.Name = "gridRulesets1";
            this.gridRulesets1.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets1_CellPainting);
            this.gridRulesets1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRulesets1_CellContentClick);
            // 
            // tabPageRegras2
            // 
            this.tabPageRegras2.Controls.Add(this.gridRulesets2);
            this.tabPageRegras2.Name = "tabPageRegras2";
            this.tabPageRegras2.Text = "2";
            // 
            // gridRulesets2
            // 
            this.gridRulesets2.ColumnCount = 2;
            this.gridRulesets2.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets2.Columns[1].HeaderText = "Resposta";
            this.gridRulesets2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets2.Name = "gridRulesets2";
            this.gridRulesets2.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets2_CellPainting);
            // 
            // tabPageRegras3
            // 
            this.tabPageRegras3.Controls.Add(this.gridRulesets3);
            this.tabPageRegras3.Name = "tabPageRegras3";
            this.tabPageRegras3.Text = "3";
            // 
            // gridRulesets3
            // 
            this.gridRulesets3.ColumnCount = 2;
            this.gridRulesets3.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets3.Columns[1].HeaderText = "Resposta";
            this.gridRulesets3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets3.Name = "gridRulesets3";
            this.gridRulesets3.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets3_CellPainting);
            // 
            // tabPageRegras4
            // 
            this.tabPageRegras4.Controls.Add(this.gridRulesets4);
            this.tabPageRegras4.Name = "tabPageRegras4";
            this.tabPageRegras4.Text = "4";
            // 
            // gridRulesets4
            // 
            this.gridRulesets4.ColumnCount = 2;
            this.gridRulesets4.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets4.Columns[1].HeaderText = "Resposta";
            this.gridRulesets4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets4.Name = "gridRulesets4";
            this.gridRulesets4.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets4_CellPainting);
            // 
            // tabPageRegras5
            // 
            this.tabPageRegras5.Controls.Add(this.gridRulesets5);
            this.tabPageRegras5.Name = "tabPageRegras5";
            this.tabPageRegras5.Text = "5";
            // 
            // gridRulesets5
            // 
            this.gridRulesets5.ColumnCount = 2;
            this.gridRulesets5.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets5.Columns[1].HeaderText = "Resposta";
            this.gridRulesets5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets5.Name = "gridRulesets5";
            this.gridRulesets5.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets5_CellPainting);
            // 
            // tabPageRegras6
            // 
            this.tabPageRegras6.Controls.Add(this.gridRulesets6);
            this.tabPageRegras6.Name = "tabPageRegras6";
            this.tabPageRegras6.Text = "6";
            // 
            // gridRulesets6
            // 
            this.gridRulesets6.ColumnCount = 2;
            this.gridRulesets6.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets6.Columns[1].HeaderText = "Resposta";
            this.gridRulesets6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets6.Name = "gridRulesets6";
            this.gridRulesets6.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets6_CellPainting);
            // 
            // tabPageRegras7
            // 
            this.tabPageRegras7.Controls.Add(this.gridRulesets7);
            this.tabPageRegras7.Name = "tabPageRegras7";
            this.tabPageRegras7.Text = "7";
            // 
            // gridRulesets7
            // 
            this.gridRulesets7.ColumnCount = 2;
            this.gridRulesets7.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets7.Columns[1].HeaderText = "Resposta";
            this.gridRulesets7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets7.Name = "gridRulesets7";
            this.gridRulesets7.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets7_CellPainting);
            this.gridRulesets7.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridRulesets7_CellContentClick);
            // 
            // tabPageRegras8
            // 
            this.tabPageRegras8.Controls.Add(this.gridRulesets8);
            this.tabPageRegras8.Name = "tabPageRegras8";
            this.tabPageRegras8.Text = "8";
            // 
            // gridRulesets8
            // 
            this.gridRulesets8.ColumnCount = 2;
            this.gridRulesets8.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets8.Columns[1].HeaderText = "Resposta";
            this.gridRulesets8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets8.Name = "gridRulesets8";
            this.gridRulesets8.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets8_CellPainting);
            // 
            // tabPageRegras9
            // 
            this.tabPageRegras9.Controls.Add(this.gridRulesets9);
            this.tabPageRegras9.Name = "tabPageRegras9";
            this.tabPageRegras9.Text = "9";
            // 
            // gridRulesets9
            // 
            this.gridRulesets9.ColumnCount = 2;
            this.gridRulesets9.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets9.Columns[1].HeaderText = "Resposta";
            this.gridRulesets9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets9.Name = "gridRulesets9";
            this.gridRulesets9.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets9_CellPainting);
            // 
            // tabPageRegras10
            // 
            this.tabPageRegras10.Controls.Add(this.gridRulesets10);
            this.tabPageRegras10.Name = "tabPageRegras10";
            this.tabPageRegras10.Text = "10";
            // 
            // gridRulesets10
            // 
            this.gridRulesets10.ColumnCount = 2;
            this.gridRulesets10.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets10.Columns[1].HeaderText = "Resposta";
            this.gridRulesets10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets10.Name = "gridRulesets10";
            this.gridRulesets10.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets10_CellPainting);
            // 
            // tabPageRegras11
            // 
            this.tabPageRegras11.Controls.Add(this.gridRulesets11);
            this.tabPageRegras11.Name = "tabPageRegras11";
            this.tabPageRegras11.Text = "11";
            // 
            // gridRulesets11
            // 
            this.gridRulesets11.ColumnCount = 2;
            this.gridRulesets11.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets11.Columns[1].HeaderText = "Resposta";
            this.gridRulesets11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets11.Name = "gridRulesets11";
            this.gridRulesets11.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets11_CellPainting);
            // 
            // tabPageRegras12
            // 
            this.tabPageRegras12.Controls.Add(this.gridRulesets12);
            this.tabPageRegras12.Name = "tabPageRegras12";
            this.tabPageRegras12.Text = "12";
            // 
            // gridRulesets12
            // 
            this.gridRulesets12.ColumnCount = 2;
            this.gridRulesets12.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets12.Columns[1].HeaderText = "Resposta";
            this.gridRulesets12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets12.Name = "gridRulesets12";
            this.gridRulesets12.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets12_CellPainting);
            // 
            // tabPageRegras13
            // 
            this.tabPageRegras13.Controls.Add(this.gridRulesets13);
            this.tabPageRegras13.Name = "tabPageRegras13";
            this.tabPageRegras13.Text = "13";
            // 
            // gridRulesets13
            // 
            this.gridRulesets13.ColumnCount = 2;
            this.gridRulesets13.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets13.Columns[1].HeaderText = "Resposta";
            this.gridRulesets13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets13.Name = "gridRulesets13";
            this.gridRulesets13.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets13_CellPainting);
            // 
            // tabPageRegras14
            // 
            this.tabPageRegras14.Controls.Add(this.gridRulesets14);
            this.tabPageRegras14.Name = "tabPageRegras14";
            this.tabPageRegras14.Text = "14";
            // 
            // gridRulesets14
            // 
            this.gridRulesets14.ColumnCount = 2;
            this.gridRulesets14.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets14.Columns[1].HeaderText = "Resposta";
            this.gridRulesets14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets14.Name = "gridRulesets14";
            this.gridRulesets14.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets14_CellPainting);
            // 
            // tabPageRegras15
            // 
            this.tabPageRegras15.Controls.Add(this.gridRulesets15);
            this.tabPageRegras15.Name = "tabPageRegras15";
            this.tabPageRegras15.Text = "15";
            // 
            // gridRulesets15
            // 
            this.gridRulesets15.ColumnCount = 2;
            this.gridRulesets15.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets15.Columns[1].HeaderText = "Resposta";
            this.gridRulesets15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets15.Name = "gridRulesets15";
            this.gridRulesets15.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets15_CellPainting);
            // 
            // tabPageRegras16
            // 
            this.tabPageRegras16.Controls.Add(this.gridRulesets16);
            this.tabPageRegras16.Name = "tabPageRegras16";
            this.tabPageRegras16.Text = "16";
            // 
            // gridRulesets16
            // 
            this.gridRulesets16.ColumnCount = 2;
            this.gridRulesets16.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets16.Columns[1].HeaderText = "Resposta";
            this.gridRulesets16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets16.Name = "gridRulesets16";
            this.gridRulesets16.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets16_CellPainting);
            // 
            // tabPageRegras17
            // 
            this.tabPageRegras17.Controls.Add(this.gridRulesets17);
            this.tabPageRegras17.Name = "tabPageRegras17";
            this.tabPageRegras17.Text = "17";
            // 
            // gridRulesets17
            // 
            this.gridRulesets17.ColumnCount = 2;
            this.gridRulesets17.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets17.Columns[1].HeaderText = "Resposta";
            this.gridRulesets17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets17.Name = "gridRulesets17";
            this.gridRulesets17.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets17_CellPainting);
            // 
            // tabPageRegras18
            // 
            this.tabPageRegras18.Controls.Add(this.gridRulesets18);
            this.tabPageRegras18.Name = "tabPageRegras18";
            this.tabPageRegras18.Text = "18";
            // 
            // gridRulesets18
            // 
            this.gridRulesets18.ColumnCount = 2;
            this.gridRulesets18.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets18.Columns[1].HeaderText = "Resposta";
            this.gridRulesets18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets18.Name = "gridRulesets18";
            this.gridRulesets18.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets18_CellPainting);
            // 
            // tabPageRegras19
            // 
            this.tabPageRegras19.Controls.Add(this.gridRulesets19);
            this.tabPageRegras19.Name = "tabPageRegras19";
            this.tabPageRegras19.Text = "19";
            // 
            // gridRulesets19
            // 
            this.gridRulesets19.ColumnCount = 2;
            this.gridRulesets19.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets19.Columns[1].HeaderText = "Resposta";
            this.gridRulesets19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets19.Name = "gridRulesets19";
            this.gridRulesets19.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets19_CellPainting);
            // 
            // tabPageRegras20
            // 
            this.tabPageRegras20.Controls.Add(this.gridRulesets20);
            this.tabPageRegras20.Name = "tabPageRegras20";
            this.tabPageRegras20.Text = "20";
            // 
            // gridRulesets20
            // 
            this.gridRulesets20.ColumnCount = 2;
            this.gridRulesets20.Columns[0].HeaderText = "Palavra-chave";
            this.gridRulesets20.Columns[1].HeaderText = "Resposta";
            this.gridRulesets20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRulesets20.Name = "gridRulesets20";
            this.gridRulesets20.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridRulesets20_CellPainting);
            // 
            // optExclusao
            // 
            this.optExclusao.Location = new System.Drawing.Point(12, 300);
            this.optExclusao.AutoSize = true;
            this.optExclusao.Text = "Lista de exclusão";
            this.optExclusao.CheckedChanged += new System.EventHandler(this.optExclusao_CheckedChanged);
            this.optExclusao.Name = "optExclusao";
            // 
            // optNaoResponderLista
            // 
            this.optNaoResponderLista.Location = new System.Drawing.Point(32, 325);
            this.optNaoResponderLista.AutoSize = true;
            this.optNaoResponderLista.Enabled = false;
            this.optNaoResponderLista.Text = "Não responder quem está na lista";
            this.optNaoResponderLista.Name = "optNaoResponderLista";
            // 
            // optNaoResponderListaBloqueados
            // 
            this.optNaoResponderListaBloqueados.Location = new System.Drawing.Point(32, 350);
            this.optNaoResponderListaBloqueados.AutoSize = true;
            this.optNaoResponderListaBloqueados.Enabled = false;
            this.optNaoResponderListaBloqueados.Text = "Não responder os bloqueados";
            this.optNaoResponderListaBloqueados.Name = "optNaoResponderListaBloqueados";
            // 
            // chkEscolherContas
            // 
            this.chkEscolherContas.Location = new System.Drawing.Point(420, 300);
            this.chkEscolherContas.AutoSize = true;
            this.chkEscolherContas.Text = "Escolher contas";
            this.chkEscolherContas.Name = "chkEscolherContas";
            // 
            // optMultiChatBots
            // 
            this.optMultiChatBots.Location = new System.Drawing.Point(420, 325);
            this.optMultiChatBots.AutoSize = true;
            this.optMultiChatBots.Text = "Multi ChatBot";
            this.optMultiChatBots.CheckedChanged += new System.EventHandler(this.optMultiChatBots_CheckedChanged);
            this.optMultiChatBots.MouseClick += new System.Windows.Forms.MouseEventHandler(this.optMultiChatBots_MouseClick);
            this.optMultiChatBots.Name = "optMultiChatBots";
            // 
            // cboRevisao
            // 
            this.cboRevisao.Location = new System.Drawing.Point(420, 352);
            this.cboRevisao.Size = new System.Drawing.Size(60, 21);
            this.cboRevisao.Items.AddRange(new object[] { "1", "2", "3" });
            this.cboRevisao.Name = "cboRevisao";
            // 
            // btnChatBot
            // 
            this.btnChatBot.Location = new System.Drawing.Point(490, 350);
            this.btnChatBot.Size = new System.Drawing.Size(120, 26);
            this.btnChatBot.Text = "Abrir outro ChatBot";
            this.btnChatBot.Visible = false;
            this.btnChatBot.Click += new System.EventHandler(this.btnChatBot_Click);
            this.btnChatBot.Name = "btnChatBot";
            // 
            // materialButton3
            // 
            this.materialButton3.Location = new System.Drawing.Point(620, 350);
            this.materialButton3.Size = new System.Drawing.Size(26, 26);
            this.materialButton3.Text = "?";
            this.materialButton3.Click += new System.EventHandler(this.materialButton3_Click);
            this.materialButton3.Name = "materialButton3";
            // 
            // btnCacheBot
            // 
            this.btnCacheBot.Location = new System.Drawing.Point(12, 385);
            this.btnCacheBot.Size = new System.Drawing.Size(180, 26);
            this.btnCacheBot.Text = "Limpar cache do ChatBot";
            this.btnCacheBot.Click += new System.EventHandler(this.btnCacheBot_Click);
            this.btnCacheBot.Name = "btnCacheBot";
            // 
            // materialCard2
            // 
            this.materialCard2.Location = new System.Drawing.Point(410, 30);
            this.materialCard2.Size = new System.Drawing.Size(250, 260);
            this.materialCard2.Paint += new System.Windows.Forms.PaintEventHandler(this.materialCard2_Paint);
            this.materialCard2.Name = "materialCard2";
            // 
            // dgIdTabRobo
            // 
            this.dgIdTabRobo.AllowUserToAddRows = false;
            this.dgIdTabRobo.ColumnCount = 2;
            this.dgIdTabRobo.Columns[0].HeaderText = "ID";
            this.dgIdTabRobo.Columns[1].HeaderText = "Conta";
            this.dgIdTabRobo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgIdTabRobo.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgIdTabRobo_CellPainting);
            this.dgIdTabRobo.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgIdTabRobo_RowsAdded);
            this.dgIdTabRobo.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgIdTabRobo_RowsRemoved);
            this.dgIdTabRobo.Name = "dgIdTabRobo";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Name = "menuStrip1";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Text = "Histórico de execuções";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.toolStripMenuItem6_Click);
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.materialCard2.Controls.Add(this.dgIdTabRobo);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem6});
            // 
            // WaAutoReplyForm
            // 
            this.ClientSize = new System.Drawing.Size(672, 424);
            this.Controls.Add(this.tabRegras);
            this.Controls.Add(this.materialCard2);
            this.Controls.Add(this.optExclusao);
            this.Controls.Add(this.optNaoResponderLista);
            this.Controls.Add(this.optNaoResponderListaBloqueados);
            this.Controls.Add(this.chkEscolherContas);
            this.Controls.Add(this.optMultiChatBots);
            this.Controls.Add(this.cboRevisao);
            this.Controls.Add(this.btnChatBot);
            this.Controls.Add(this.materialButton3);
            this.Controls.Add(this.btnCacheBot);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "WaAutoReplyForm";
            this.Text = "ChatBot";
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridRulesets20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgIdTabRobo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabRegras;
        private System.Windows.Forms.TabPage tabPageRegras1;
        private System.Windows.Forms.DataGridView gridRulesets1;
        private System.Windows.Forms.TabPage tabPageRegras2;
        private System.Windows.Forms.DataGridView gridRulesets2;
        private System.Windows.Forms.TabPage tabPageRegras3;
        private System.Windows.Forms.DataGridView gridRulesets3;
        private System.Windows.Forms.TabPage tabPageRegras4;
        private System.Windows.Forms.DataGridView gridRulesets4;
        private System.Windows.Forms.TabPage tabPageRegras5;
        private System.Windows.Forms.DataGridView gridRulesets5;
        private System.Windows.Forms.TabPage tabPageRegras6;
        private System.Windows.Forms.DataGridView gridRulesets6;
        private System.Windows.Forms.TabPage tabPageRegras7;
        private System.Windows.Forms.DataGridView gridRulesets7;
        private System.Windows.Forms.TabPage tabPageRegras8;
        private System.Windows.Forms.DataGridView gridRulesets8;
        private System.Windows.Forms.TabPage tabPageRegras9;
        private System.Windows.Forms.DataGridView gridRulesets9;
        private System.Windows.Forms.TabPage tabPageRegras10;
        private System.Windows.Forms.DataGridView gridRulesets10;
        private System.Windows.Forms.TabPage tabPageRegras11;
        private System.Windows.Forms.DataGridView gridRulesets11;
        private System.Windows.Forms.TabPage tabPageRegras12;
        private System.Windows.Forms.DataGridView gridRulesets12;
        private System.Windows.Forms.TabPage tabPageRegras13;
        private System.Windows.Forms.DataGridView gridRulesets13;
        private System.Windows.Forms.TabPage tabPageRegras14;
        private System.Windows.Forms.DataGridView gridRulesets14;
        private System.Windows.Forms.TabPage tabPageRegras15;
        private System.Windows.Forms.DataGridView gridRulesets15;
        private System.Windows.Forms.TabPage tabPageRegras16;
        private System.Windows.Forms.DataGridView gridRulesets16;
        private System.Windows.Forms.TabPage tabPageRegras17;
        private System.Windows.Forms.DataGridView gridRulesets17;
        private System.Windows.Forms.TabPage tabPageRegras18;
        private System.Windows.Forms.DataGridView gridRulesets18;
        private System.Windows.Forms.TabPage tabPageRegras19;
        private System.Windows.Forms.DataGridView gridRulesets19;
        private System.Windows.Forms.TabPage tabPageRegras20;
        private System.Windows.Forms.DataGridView gridRulesets20;
        private MaterialSkin.Controls.MaterialCheckbox optExclusao;
        private MaterialSkin.Controls.MaterialCheckbox optNaoResponderLista;
        private MaterialSkin.Controls.MaterialCheckbox optNaoResponderListaBloqueados;
        private MaterialSkin.Controls.MaterialCheckbox chkEscolherContas;
        private MaterialSkin.Controls.MaterialCheckbox optMultiChatBots;
        private System.Windows.Forms.ComboBox cboRevisao;
        private System.Windows.Forms.Button btnChatBot;
        private System.Windows.Forms.Button materialButton3;
        private System.Windows.Forms.Button btnCacheBot;
        private System.Windows.Forms.Panel materialCard2;
        public System.Windows.Forms.DataGridView dgIdTabRobo;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
    }
}
