namespace WASender
{
    partial class WaSenderForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txtMessage1 = new System.Windows.Forms.TextBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.colTipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResumo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLegenda = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMarcar = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.btnAnexos = new System.Windows.Forms.Button();
            this.contextMenuAnexos = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.videoNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.audioRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.gridTargets = new System.Windows.Forms.DataGridView();
            this.colNumero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnImportar = new System.Windows.Forms.Button();
            this.contextMenuImportar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.dgIdTab = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colConta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnviadas = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colErros = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTelefone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pictureBola = new System.Windows.Forms.PictureBox();
            this.timerBolinhaVermelha = new System.Windows.Forms.Timer(this.components);
            this.lblSaudacao = new System.Windows.Forms.Label();
            this.btnVersao = new System.Windows.Forms.Button();
            this.materialButton53 = new System.Windows.Forms.Button();
            this.materialButton54 = new System.Windows.Forms.Button();
            this.materialButton55 = new System.Windows.Forms.Button();
            this.materialButton56 = new System.Windows.Forms.Button();
            this.materialButton57 = new System.Windows.Forms.Button();
            this.materialButton58 = new System.Windows.Forms.Button();
            this.btnAbrirNavegador = new System.Windows.Forms.Button();
            this.btnEnviarGrupos = new System.Windows.Forms.Button();
            this.tabMain.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuAnexos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTargets)).BeginInit();
            this.contextMenuImportar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgIdTab)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBola)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPage1);
            this.tabMain.Location = new System.Drawing.Point(12, 40);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(460, 420);
            this.tabMain.TabIndex = 0;
            this.tabMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabMain_MouseClick);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtMessage1);
            this.tabPage1.Controls.Add(this.dataGridView1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(452, 394);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Mensagem 1";
            // 
            // txtMessage1
            // 
            this.txtMessage1.Location = new System.Drawing.Point(6, 6);
            this.txtMessage1.Multiline = true;
            this.txtMessage1.Name = "txtMessage1";
            this.txtMessage1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage1.Size = new System.Drawing.Size(440, 200);
            this.txtMessage1.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTipo,
            this.colResumo,
            this.colLegenda,
            this.colMarcar});
            this.dataGridView1.Location = new System.Drawing.Point(6, 212);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(440, 176);
            this.dataGridView1.TabIndex = 1;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick_1);
            // 
            // colTipo
            // 
            this.colTipo.HeaderText = "Tipo";
            this.colTipo.Name = "colTipo";
            // 
            // colResumo
            // 
            this.colResumo.HeaderText = "Anexo";
            this.colResumo.Name = "colResumo";
            this.colResumo.Width = 200;
            // 
            // colLegenda
            // 
            this.colLegenda.HeaderText = "Legenda";
            this.colLegenda.Name = "colLegenda";
            // 
            // colMarcar
            // 
            this.colMarcar.HeaderText = "";
            this.colMarcar.Name = "colMarcar";
            this.colMarcar.Width = 30;
            // 
            // btnAnexos
            // 
            this.btnAnexos.Location = new System.Drawing.Point(12, 466);
            this.btnAnexos.Name = "btnAnexos";
            this.btnAnexos.Size = new System.Drawing.Size(110, 28);
            this.btnAnexos.TabIndex = 1;
            this.btnAnexos.Text = "Anexos";
            this.btnAnexos.Click += new System.EventHandler(this.btnAnexos_Click);
            // 
            // contextMenuAnexos
            // 
            this.contextMenuAnexos.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem11,
            this.videoNoteToolStripMenuItem,
            this.contactToolStripMenuItem,
            this.toolStripMenuItem29,
            this.audioRecordingToolStripMenuItem,
            this.toolStripMenuItem30});
            this.contextMenuAnexos.Name = "contextMenuAnexos";
            this.contextMenuAnexos.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuAnexos_Opening);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.toolStripMenuItem11_Click);
            // 
            // videoNoteToolStripMenuItem
            // 
            this.videoNoteToolStripMenuItem.Name = "videoNoteToolStripMenuItem";
            this.videoNoteToolStripMenuItem.Click += new System.EventHandler(this.videoNoteToolStripMenuItem_Click);
            // 
            // contactToolStripMenuItem
            // 
            this.contactToolStripMenuItem.Name = "contactToolStripMenuItem";
            this.contactToolStripMenuItem.Click += new System.EventHandler(this.contactToolStripMenuItem_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Click += new System.EventHandler(this.toolStripMenuItem29_Click);
            // 
            // audioRecordingToolStripMenuItem
            // 
            this.audioRecordingToolStripMenuItem.Name = "audioRecordingToolStripMenuItem";
            this.audioRecordingToolStripMenuItem.Click += new System.EventHandler(this.audioRecordingToolStripMenuItem_Click);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Click += new System.EventHandler(this.toolStripMenuItem30_Click);
            // 
            // gridTargets
            // 
            this.gridTargets.AllowUserToAddRows = false;
            this.gridTargets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumero,
            this.colNome});
            this.gridTargets.Location = new System.Drawing.Point(484, 62);
            this.gridTargets.Name = "gridTargets";
            this.gridTargets.RowHeadersVisible = false;
            this.gridTargets.Size = new System.Drawing.Size(300, 240);
            this.gridTargets.TabIndex = 2;
            // 
            // colNumero
            // 
            this.colNumero.HeaderText = "Número";
            this.colNumero.Name = "colNumero";
            this.colNumero.Width = 150;
            // 
            // colNome
            // 
            this.colNome.HeaderText = "Nome";
            this.colNome.Name = "colNome";
            this.colNome.Width = 140;
            // 
            // btnImportar
            // 
            this.btnImportar.Location = new System.Drawing.Point(484, 30);
            this.btnImportar.Name = "btnImportar";
            this.btnImportar.Size = new System.Drawing.Size(140, 28);
            this.btnImportar.TabIndex = 3;
            this.btnImportar.Text = "Importar da conta";
            this.btnImportar.Click += new System.EventHandler(this.btnImportar_Click);
            // 
            // contextMenuImportar
            // 
            this.contextMenuImportar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem31,
            this.toolStripMenuItem32,
            this.toolStripMenuItem33});
            this.contextMenuImportar.Name = "contextMenuImportar";
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            this.toolStripMenuItem31.Text = "Meus grupos";
            this.toolStripMenuItem31.Click += new System.EventHandler(this.toolStripMenuItem31_Click);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Text = "Meus contatos";
            this.toolStripMenuItem32.Click += new System.EventHandler(this.toolStripMenuItem32_Click);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Text = "Meus bate-papos";
            this.toolStripMenuItem33.Click += new System.EventHandler(this.toolStripMenuItem33_Click);
            // 
            // dgIdTab
            // 
            this.dgIdTab.AllowUserToAddRows = false;
            this.dgIdTab.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colConta,
            this.colStatus,
            this.colEnviadas,
            this.colErros,
            this.colTelefone});
            this.dgIdTab.Location = new System.Drawing.Point(484, 310);
            this.dgIdTab.Name = "dgIdTab";
            this.dgIdTab.RowHeadersVisible = false;
            this.dgIdTab.Size = new System.Drawing.Size(300, 150);
            this.dgIdTab.TabIndex = 4;
            // 
            // colId
            // 
            this.colId.HeaderText = "ID";
            this.colId.Name = "colId";
            this.colId.Width = 24;
            // 
            // colConta
            // 
            this.colConta.HeaderText = "Conta";
            this.colConta.Name = "colConta";
            this.colConta.Width = 62;
            // 
            // colStatus
            // 
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.Width = 42;
            // 
            // colEnviadas
            // 
            this.colEnviadas.HeaderText = "Enviadas";
            this.colEnviadas.Name = "colEnviadas";
            this.colEnviadas.Width = 40;
            // 
            // colErros
            // 
            this.colErros.HeaderText = "Erros";
            this.colErros.Name = "colErros";
            this.colErros.Width = 32;
            // 
            // colTelefone
            // 
            this.colTelefone.HeaderText = "Número";
            this.colTelefone.Name = "colTelefone";
            this.colTelefone.Width = 96;
            // 
            // pictureBola
            // 
            this.pictureBola.BackColor = System.Drawing.Color.Red;
            this.pictureBola.Location = new System.Drawing.Point(760, 12);
            this.pictureBola.Name = "pictureBola";
            this.pictureBola.Size = new System.Drawing.Size(16, 16);
            this.pictureBola.TabIndex = 5;
            this.pictureBola.TabStop = false;
            // 
            // timerBolinhaVermelha
            // 
            this.timerBolinhaVermelha.Enabled = true;
            this.timerBolinhaVermelha.Interval = 500;
            this.timerBolinhaVermelha.Tick += new System.EventHandler(this.timerBolinhaVermelha_Tick);
            // 
            // lblSaudacao
            // 
            this.lblSaudacao.AutoSize = true;
            this.lblSaudacao.Location = new System.Drawing.Point(12, 12);
            this.lblSaudacao.Name = "lblSaudacao";
            this.lblSaudacao.Text = "Olá!";
            this.lblSaudacao.Click += new System.EventHandler(this.lblSaudacao_Click);
            // 
            // btnVersao
            // 
            this.btnVersao.Location = new System.Drawing.Point(684, 506);
            this.btnVersao.Name = "btnVersao";
            this.btnVersao.Size = new System.Drawing.Size(100, 28);
            this.btnVersao.Text = "Versão";
            this.btnVersao.Click += new System.EventHandler(this.btnVersao_Click);
            // 
            // materialButton53
            // 
            this.materialButton53.Location = new System.Drawing.Point(600, 8);
            this.materialButton53.Name = "materialButton53";
            this.materialButton53.Size = new System.Drawing.Size(150, 24);
            this.materialButton53.Text = "Parar alerta sonoro";
            this.materialButton53.Visible = false;
            this.materialButton53.Click += new System.EventHandler(this.materialButton53_Click);
            // 
            // materialButton54
            // 
            this.materialButton54.Location = new System.Drawing.Point(12, 506);
            this.materialButton54.Name = "materialButton54";
            this.materialButton54.Size = new System.Drawing.Size(150, 28);
            this.materialButton54.Text = "Entrar em grupos";
            this.materialButton54.Click += new System.EventHandler(this.materialButton54_Click);
            // 
            // materialButton55
            // 
            this.materialButton55.Location = new System.Drawing.Point(168, 506);
            this.materialButton55.Name = "materialButton55";
            this.materialButton55.Size = new System.Drawing.Size(150, 28);
            this.materialButton55.Text = "Aquecer grupos";
            this.materialButton55.Click += new System.EventHandler(this.materialButton55_Click);
            // 
            // materialButton56
            // 
            this.materialButton56.Location = new System.Drawing.Point(324, 506);
            this.materialButton56.Name = "materialButton56";
            this.materialButton56.Size = new System.Drawing.Size(150, 28);
            this.materialButton56.Text = "Aquecedor";
            this.materialButton56.Click += new System.EventHandler(this.materialButton56_Click);
            // 
            // materialButton57
            // 
            this.materialButton57.Location = new System.Drawing.Point(480, 506);
            this.materialButton57.Name = "materialButton57";
            this.materialButton57.Size = new System.Drawing.Size(150, 28);
            this.materialButton57.Text = "Agendamento";
            this.materialButton57.Click += new System.EventHandler(this.materialButton57_Click);
            // 
            // materialButton58
            // 
            this.materialButton58.Location = new System.Drawing.Point(128, 466);
            this.materialButton58.Name = "materialButton58";
            this.materialButton58.Size = new System.Drawing.Size(28, 28);
            this.materialButton58.Text = "?";
            this.materialButton58.Click += new System.EventHandler(this.materialButton58_Click);
            // 
            // btnAbrirNavegador
            // 
            this.btnAbrirNavegador.Location = new System.Drawing.Point(632, 30);
            this.btnAbrirNavegador.Name = "btnAbrirNavegador";
            this.btnAbrirNavegador.Size = new System.Drawing.Size(152, 28);
            this.btnAbrirNavegador.Text = "Abrir navegador";
            this.btnAbrirNavegador.Click += new System.EventHandler(this.btnAbrirNavegador_Click);
            // 
            // btnEnviarGrupos
            // 
            this.btnEnviarGrupos.Location = new System.Drawing.Point(336, 466);
            this.btnEnviarGrupos.Name = "btnEnviarGrupos";
            this.btnEnviarGrupos.Size = new System.Drawing.Size(136, 28);
            this.btnEnviarGrupos.Text = "Enviar para grupos";
            this.btnEnviarGrupos.Click += new System.EventHandler(this.btnEnviarGrupos_Click);
            // 
            // WaSenderForm
            // 
            this.ClientSize = new System.Drawing.Size(796, 546);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.btnAnexos);
            this.Controls.Add(this.gridTargets);
            this.Controls.Add(this.btnImportar);
            this.Controls.Add(this.dgIdTab);
            this.Controls.Add(this.pictureBola);
            this.Controls.Add(this.lblSaudacao);
            this.Controls.Add(this.btnVersao);
            this.Controls.Add(this.materialButton53);
            this.Controls.Add(this.materialButton54);
            this.Controls.Add(this.materialButton55);
            this.Controls.Add(this.materialButton56);
            this.Controls.Add(this.materialButton57);
            this.Controls.Add(this.materialButton58);
            this.Controls.Add(this.btnAbrirNavegador);
            this.Controls.Add(this.btnEnviarGrupos);
            this.Name = "WaSenderForm";
            this.Text = "WASender";
            this.tabMain.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuAnexos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridTargets)).EndInit();
            this.contextMenuImportar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgIdTab)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBola)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox txtMessage1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTipo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResumo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLegenda;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colMarcar;
        private System.Windows.Forms.Button btnAnexos;
        private System.Windows.Forms.ContextMenuStrip contextMenuAnexos;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem videoNoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem audioRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem30;
        public System.Windows.Forms.DataGridView gridTargets;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumero;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNome;
        private System.Windows.Forms.Button btnImportar;
        private System.Windows.Forms.ContextMenuStrip contextMenuImportar;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem31;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem32;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem33;
        public System.Windows.Forms.DataGridView dgIdTab;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colConta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEnviadas;
        private System.Windows.Forms.DataGridViewTextBoxColumn colErros;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTelefone;
        private System.Windows.Forms.PictureBox pictureBola;
        private System.Windows.Forms.Timer timerBolinhaVermelha;
        private System.Windows.Forms.Label lblSaudacao;
        private System.Windows.Forms.Button btnVersao;
        private System.Windows.Forms.Button materialButton53;
        private System.Windows.Forms.Button materialButton54;
        private System.Windows.Forms.Button materialButton55;
        private System.Windows.Forms.Button materialButton56;
        private System.Windows.Forms.Button materialButton57;
        private System.Windows.Forms.Button materialButton58;
        private System.Windows.Forms.Button btnAbrirNavegador;
        private System.Windows.Forms.Button btnEnviarGrupos;
    }
}
