namespace WASender
{
    partial class RunGroup
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mBoxLoopINFINITO = new MaterialSkin.Controls.MaterialCheckbox();
            this.mBoxLoopQTD = new MaterialSkin.Controls.MaterialCheckbox();
            this.mBoxLoopTempo = new MaterialSkin.Controls.MaterialCheckbox();
            this.txtLoopQTD = new System.Windows.Forms.TextBox();
            this.txtLoopTempo = new System.Windows.Forms.TextBox();
            this.txtLoopHora = new System.Windows.Forms.TextBox();
            this.txtLoopFeitos = new System.Windows.Forms.TextBox();
            this.mBoxSuccessNovamente = new MaterialSkin.Controls.MaterialCheckbox();
            this.optOnOff = new MaterialSkin.Controls.MaterialCheckbox();
            this.chkModoGradativo = new MaterialSkin.Controls.MaterialCheckbox();
            this.materialButton3 = new System.Windows.Forms.Button();
            this.chkCriptografada = new MaterialSkin.Controls.MaterialCheckbox();
            this.materialButton10 = new System.Windows.Forms.Button();
            this.chkInvisivel = new MaterialSkin.Controls.MaterialCheckbox();
            this.materialButton13 = new System.Windows.Forms.Button();
            this.pictureExtras = new System.Windows.Forms.PictureBox();
            this.chkBuscarGrupoOutraConta = new MaterialSkin.Controls.MaterialCheckbox();
            this.materialButton4 = new System.Windows.Forms.Button();
            this.chkMudarAba = new MaterialSkin.Controls.MaterialCheckbox();
            this.chkTrocaDeAbas = new MaterialSkin.Controls.MaterialCheckbox();
            this.chkMencionarTodosNoGrupo = new MaterialSkin.Controls.MaterialCheckbox();
            this.mcDelay = new System.Windows.Forms.Panel();
            this.numDelay = new System.Windows.Forms.NumericUpDown();
            this.gridStatus = new System.Windows.Forms.DataGridView();
            this.lblPersentage = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btnIniciar = new System.Windows.Forms.Button();
            this.btnPausar = new System.Windows.Forms.Button();
            this.btnParar = new System.Windows.Forms.Button();
            this.btnHistoricos = new System.Windows.Forms.Button();
            this.materialButton1 = new System.Windows.Forms.Button();
            this.materialButton9 = new System.Windows.Forms.Button();
            this.contextMenuAquecimento = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.timerPausado = new System.Windows.Forms.Timer(this.components);
            this.timerExtras = new System.Windows.Forms.Timer(this.components);
            this.timerEstouFazendoCampanha = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // mBoxLoopINFINITO
            // 
            this.mBoxLoopINFINITO.Location = new System.Drawing.Point(12, 12);
            this.mBoxLoopINFINITO.AutoSize = true;
            this.mBoxLoopINFINITO.Text = "Loop infinito";
            this.mBoxLoopINFINITO.Name = "mBoxLoopINFINITO";
            this.mBoxLoopINFINITO.CheckedChanged += new System.EventHandler(this.mBoxLoopINFINITO_CheckedChanged);
            this.mBoxLoopINFINITO.Click += new System.EventHandler(this.mBoxLoopINFINITO_Click);
            // 
            // mBoxLoopQTD
            // 
            this.mBoxLoopQTD.Location = new System.Drawing.Point(12, 37);
            this.mBoxLoopQTD.AutoSize = true;
            this.mBoxLoopQTD.Text = "Repetir N vezes";
            this.mBoxLoopQTD.Name = "mBoxLoopQTD";
            this.mBoxLoopQTD.CheckedChanged += new System.EventHandler(this.mBoxLoopINFINITO_CheckedChanged);
            this.mBoxLoopQTD.Click += new System.EventHandler(this.mBoxLoopQTD_Click);
            // 
            // mBoxLoopTempo
            // 
            this.mBoxLoopTempo.Location = new System.Drawing.Point(12, 62);
            this.mBoxLoopTempo.AutoSize = true;
            this.mBoxLoopTempo.Text = "Repetir a cada N minutos";
            this.mBoxLoopTempo.Name = "mBoxLoopTempo";
            this.mBoxLoopTempo.CheckedChanged += new System.EventHandler(this.mBoxLoopINFINITO_CheckedChanged);
            this.mBoxLoopTempo.Click += new System.EventHandler(this.mBoxLoopTempo_Click);
            // 
            // txtLoopQTD
            // 
            this.txtLoopQTD.Location = new System.Drawing.Point(200, 37);
            this.txtLoopQTD.Size = new System.Drawing.Size(50, 20);
            this.txtLoopQTD.Text = "2";
            this.txtLoopQTD.Visible = false;
            this.txtLoopQTD.Name = "txtLoopQTD";
            this.txtLoopQTD.Click += new System.EventHandler(this.txtLoopQTD_Click);
            this.txtLoopQTD.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLoopFeitos_KeyPress);
            // 
            // txtLoopTempo
            // 
            this.txtLoopTempo.Location = new System.Drawing.Point(260, 62);
            this.txtLoopTempo.Size = new System.Drawing.Size(50, 20);
            this.txtLoopTempo.Text = "15";
            this.txtLoopTempo.Visible = false;
            this.txtLoopTempo.Name = "txtLoopTempo";
            this.txtLoopTempo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLoopFeitos_KeyPress);
            // 
            // txtLoopHora
            // 
            this.txtLoopHora.Location = new System.Drawing.Point(320, 62);
            this.txtLoopHora.Size = new System.Drawing.Size(60, 20);
            this.txtLoopHora.Text = "00:00";
            this.txtLoopHora.Visible = false;
            this.txtLoopHora.Name = "txtLoopHora";
            this.txtLoopHora.Click += new System.EventHandler(this.txtLoopHora_Click);
            // 
            // txtLoopFeitos
            // 
            this.txtLoopFeitos.Location = new System.Drawing.Point(320, 12);
            this.txtLoopFeitos.Size = new System.Drawing.Size(50, 20);
            this.txtLoopFeitos.ReadOnly = true;
            this.txtLoopFeitos.Text = "0";
            this.txtLoopFeitos.Name = "txtLoopFeitos";
            this.txtLoopFeitos.Click += new System.EventHandler(this.txtLoopFeitos_Click);
            this.txtLoopFeitos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLoopFeitos_KeyPress);
            // 
            // mBoxSuccessNovamente
            // 
            this.mBoxSuccessNovamente.Location = new System.Drawing.Point(12, 87);
            this.mBoxSuccessNovamente.AutoSize = true;
            this.mBoxSuccessNovamente.Text = "Reenviar aos que receberam";
            this.mBoxSuccessNovamente.Name = "mBoxSuccessNovamente";
            this.mBoxSuccessNovamente.CheckedChanged += new System.EventHandler(this.mBoxSuccessNovamente_CheckedChanged);
            // 
            // optOnOff
            // 
            this.optOnOff.Location = new System.Drawing.Point(12, 112);
            this.optOnOff.AutoSize = true;
            this.optOnOff.Text = "Desligado";
            this.optOnOff.Name = "optOnOff";
            this.optOnOff.CheckedChanged += new System.EventHandler(this.optOnOff_CheckedChanged);
            // 
            // chkModoGradativo
            // 
            this.chkModoGradativo.Location = new System.Drawing.Point(120, 112);
            this.chkModoGradativo.AutoSize = true;
            this.chkModoGradativo.Enabled = false;
            this.chkModoGradativo.Text = "Modo gradativo";
            this.chkModoGradativo.Name = "chkModoGradativo";
            this.chkModoGradativo.CheckedChanged += new System.EventHandler(this.chkModoGradativo_CheckedChanged);
            // 
            // materialButton3
            // 
            this.materialButton3.Location = new System.Drawing.Point(260, 110);
            this.materialButton3.Size = new System.Drawing.Size(24, 24);
            this.materialButton3.Text = "?";
            this.materialButton3.Name = "materialButton3";
            this.materialButton3.Click += new System.EventHandler(this.materialButton3_Click);
            // 
            // chkCriptografada
            // 
            this.chkCriptografada.Location = new System.Drawing.Point(12, 137);
            this.chkCriptografada.AutoSize = true;
            this.chkCriptografada.Text = "Mensagem criptografada";
            this.chkCriptografada.Name = "chkCriptografada";
            this.chkCriptografada.CheckedChanged += new System.EventHandler(this.chkCriptografada_CheckedChanged);
            // 
            // materialButton10
            // 
            this.materialButton10.Location = new System.Drawing.Point(200, 135);
            this.materialButton10.Size = new System.Drawing.Size(24, 24);
            this.materialButton10.Text = "?";
            this.materialButton10.Name = "materialButton10";
            this.materialButton10.Click += new System.EventHandler(this.materialButton10_Click);
            // 
            // chkInvisivel
            // 
            this.chkInvisivel.Location = new System.Drawing.Point(12, 162);
            this.chkInvisivel.AutoSize = true;
            this.chkInvisivel.Text = "Mensagem invisível";
            this.chkInvisivel.Name = "chkInvisivel";
            this.chkInvisivel.CheckedChanged += new System.EventHandler(this.chkInvisivel_CheckedChanged);
            // 
            // materialButton13
            // 
            this.materialButton13.Location = new System.Drawing.Point(200, 160);
            this.materialButton13.Size = new System.Drawing.Size(24, 24);
            this.materialButton13.Text = "?";
            this.materialButton13.Name = "materialButton13";
            this.materialButton13.Click += new System.EventHandler(this.materialButton13_Click);
            // 
            // pictureExtras
            // 
            this.pictureExtras.BackColor = System.Drawing.Color.Gold;
            this.pictureExtras.Location = new System.Drawing.Point(232, 150);
            this.pictureExtras.Size = new System.Drawing.Size(12, 12);
            this.pictureExtras.Name = "pictureExtras";
            // 
            // chkBuscarGrupoOutraConta
            // 
            this.chkBuscarGrupoOutraConta.Location = new System.Drawing.Point(12, 187);
            this.chkBuscarGrupoOutraConta.AutoSize = true;
            this.chkBuscarGrupoOutraConta.Text = "Buscar o grupo em outra conta";
            this.chkBuscarGrupoOutraConta.Name = "chkBuscarGrupoOutraConta";
            this.chkBuscarGrupoOutraConta.CheckedChanged += new System.EventHandler(this.chkBuscarGrupoOutraConta_CheckedChanged);
            // 
            // materialButton4
            // 
            this.materialButton4.Location = new System.Drawing.Point(232, 185);
            this.materialButton4.Size = new System.Drawing.Size(24, 24);
            this.materialButton4.Text = "?";
            this.materialButton4.Name = "materialButton4";
            this.materialButton4.Click += new System.EventHandler(this.materialButton4_Click);
            // 
            // chkMudarAba
            // 
            this.chkMudarAba.Location = new System.Drawing.Point(12, 212);
            this.chkMudarAba.AutoSize = true;
            this.chkMudarAba.Text = "Mudar de aba";
            this.chkMudarAba.Name = "chkMudarAba";
            this.chkMudarAba.CheckedChanged += new System.EventHandler(this.chkMudarAba_CheckedChanged);
            // 
            // chkTrocaDeAbas
            // 
            this.chkTrocaDeAbas.Location = new System.Drawing.Point(150, 212);
            this.chkTrocaDeAbas.AutoSize = true;
            this.chkTrocaDeAbas.Text = "Sem troca de abas";
            this.chkTrocaDeAbas.Name = "chkTrocaDeAbas";
            this.chkTrocaDeAbas.CheckedChanged += new System.EventHandler(this.chkTrocaDeAbas_CheckedChanged);
            // 
            // chkMencionarTodosNoGrupo
            // 
            this.chkMencionarTodosNoGrupo.Location = new System.Drawing.Point(12, 237);
            this.chkMencionarTodosNoGrupo.AutoSize = true;
            this.chkMencionarTodosNoGrupo.Text = "Mencionar todos no grupo";
            this.chkMencionarTodosNoGrupo.Visible = false;
            this.chkMencionarTodosNoGrupo.Name = "chkMencionarTodosNoGrupo";
            this.chkMencionarTodosNoGrupo.CheckedChanged += new System.EventHandler(this.chkMencionarTodosNoGrupo_CheckedChanged);
            // 
            // mcDelay
            // 
            this.mcDelay.Location = new System.Drawing.Point(300, 100);
            this.mcDelay.Size = new System.Drawing.Size(180, 40);
            this.mcDelay.Name = "mcDelay";
            // 
            // numDelay
            // 
            this.numDelay.Location = new System.Drawing.Point(100, 8);
            this.numDelay.Size = new System.Drawing.Size(60, 20);
            this.numDelay.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numDelay.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numDelay.Name = "numDelay";
            // 
            // gridStatus
            // 
            this.gridStatus.AllowUserToAddRows = false;
            this.gridStatus.ColumnCount = 3;
            this.gridStatus.Columns[0].HeaderText = "Grupo";
            this.gridStatus.Columns[1].HeaderText = "Nome";
            this.gridStatus.Columns[2].HeaderText = "Status";
            this.gridStatus.Location = new System.Drawing.Point(12, 265);
            this.gridStatus.RowHeadersVisible = false;
            this.gridStatus.Size = new System.Drawing.Size(470, 180);
            this.gridStatus.Name = "gridStatus";
            this.gridStatus.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridStatus_CellPainting);
            // 
            // lblPersentage
            // 
            this.lblPersentage.AutoSize = true;
            this.lblPersentage.Location = new System.Drawing.Point(12, 455);
            this.lblPersentage.Text = "0%";
            this.lblPersentage.Name = "lblPersentage";
            this.lblPersentage.TextChanged += new System.EventHandler(this.lblPersentage_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(80, 455);
            this.label10.Text = "";
            this.label10.Name = "label10";
            this.label10.Click += new System.EventHandler(this.label10_Click);
            // 
            // btnIniciar
            // 
            this.btnIniciar.Location = new System.Drawing.Point(12, 480);
            this.btnIniciar.Size = new System.Drawing.Size(90, 28);
            this.btnIniciar.Text = "Iniciar";
            this.btnIniciar.Name = "btnIniciar";
            this.btnIniciar.Click += new System.EventHandler(this.btnIniciar_Click);
            // 
            // btnPausar
            // 
            this.btnPausar.Location = new System.Drawing.Point(108, 480);
            this.btnPausar.Size = new System.Drawing.Size(90, 28);
            this.btnPausar.Text = "Pausar";
            this.btnPausar.Name = "btnPausar";
            this.btnPausar.Click += new System.EventHandler(this.btnPausar_Click);
            // 
            // btnParar
            // 
            this.btnParar.Location = new System.Drawing.Point(204, 480);
            this.btnParar.Size = new System.Drawing.Size(90, 28);
            this.btnParar.Text = "Parar";
            this.btnParar.Name = "btnParar";
            this.btnParar.Click += new System.EventHandler(this.btnParar_Click);
            // 
            // btnHistoricos
            // 
            this.btnHistoricos.Location = new System.Drawing.Point(300, 480);
            this.btnHistoricos.Size = new System.Drawing.Size(90, 28);
            this.btnHistoricos.Text = "Histórico";
            this.btnHistoricos.Name = "btnHistoricos";
            this.btnHistoricos.Click += new System.EventHandler(this.btnHistoricos_Click);
            // 
            // materialButton1
            // 
            this.materialButton1.Location = new System.Drawing.Point(404, 12);
            this.materialButton1.Size = new System.Drawing.Size(80, 28);
            this.materialButton1.Text = "Aquecer";
            this.materialButton1.Name = "materialButton1";
            this.materialButton1.Click += new System.EventHandler(this.materialButton1_Click_1);
            // 
            // materialButton9
            // 
            this.materialButton9.Location = new System.Drawing.Point(404, 46);
            this.materialButton9.Size = new System.Drawing.Size(80, 28);
            this.materialButton9.Text = "Automação";
            this.materialButton9.Name = "materialButton9";
            this.materialButton9.Click += new System.EventHandler(this.materialButton9_Click);
            // 
            // contextMenuAquecimento
            // 
            this.contextMenuAquecimento.Name = "contextMenuAquecimento";
            this.contextMenuAquecimento.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuAquecimento_Opening);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Click += new System.EventHandler(this.toolStripMenuItem11_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.toolStripMenuItem6_Click);
            // 
            // timerPausado
            // 
            this.timerPausado.Interval = 1000;
            this.timerPausado.Tick += new System.EventHandler(this.timerPausado_Tick);
            // 
            // timerExtras
            // 
            this.timerExtras.Enabled = true;
            this.timerExtras.Interval = 500;
            this.timerExtras.Tick += new System.EventHandler(this.timerExtras_Tick);
            // 
            // timerEstouFazendoCampanha
            // 
            this.timerEstouFazendoCampanha.Enabled = true;
            this.timerEstouFazendoCampanha.Interval = 1000;
            this.timerEstouFazendoCampanha.Tick += new System.EventHandler(this.timerEstouFazendoCampanha_Tick);
            this.mcDelay.Controls.Add(new System.Windows.Forms.Label { Text = "Intervalo (s)", Location = new System.Drawing.Point(4, 10), AutoSize = true });
            this.mcDelay.Controls.Add(this.numDelay);
            this.contextMenuAquecimento.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem11,
            this.toolStripMenuItem6});
            // 
            // RunGroup
            // 
            this.ClientSize = new System.Drawing.Size(494, 520);
            this.Controls.Add(this.mBoxLoopINFINITO);
            this.Controls.Add(this.mBoxLoopQTD);
            this.Controls.Add(this.mBoxLoopTempo);
            this.Controls.Add(this.txtLoopQTD);
            this.Controls.Add(this.txtLoopTempo);
            this.Controls.Add(this.txtLoopHora);
            this.Controls.Add(this.txtLoopFeitos);
            this.Controls.Add(this.mBoxSuccessNovamente);
            this.Controls.Add(this.optOnOff);
            this.Controls.Add(this.chkModoGradativo);
            this.Controls.Add(this.materialButton3);
            this.Controls.Add(this.chkCriptografada);
            this.Controls.Add(this.materialButton10);
            this.Controls.Add(this.chkInvisivel);
            this.Controls.Add(this.materialButton13);
            this.Controls.Add(this.pictureExtras);
            this.Controls.Add(this.chkBuscarGrupoOutraConta);
            this.Controls.Add(this.materialButton4);
            this.Controls.Add(this.chkMudarAba);
            this.Controls.Add(this.chkTrocaDeAbas);
            this.Controls.Add(this.chkMencionarTodosNoGrupo);
            this.Controls.Add(this.mcDelay);
            this.Controls.Add(this.gridStatus);
            this.Controls.Add(this.lblPersentage);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btnIniciar);
            this.Controls.Add(this.btnPausar);
            this.Controls.Add(this.btnParar);
            this.Controls.Add(this.btnHistoricos);
            this.Controls.Add(this.materialButton1);
            this.Controls.Add(this.materialButton9);
            this.KeyPreview = true;
            this.Name = "RunGroup";
            this.Text = "Enviar para grupos";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.RunGroup_KeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MaterialSkin.Controls.MaterialCheckbox mBoxLoopINFINITO;
        private MaterialSkin.Controls.MaterialCheckbox mBoxLoopQTD;
        private MaterialSkin.Controls.MaterialCheckbox mBoxLoopTempo;
        private System.Windows.Forms.TextBox txtLoopQTD;
        private System.Windows.Forms.TextBox txtLoopTempo;
        private System.Windows.Forms.TextBox txtLoopHora;
        private System.Windows.Forms.TextBox txtLoopFeitos;
        private MaterialSkin.Controls.MaterialCheckbox mBoxSuccessNovamente;
        private MaterialSkin.Controls.MaterialCheckbox optOnOff;
        private MaterialSkin.Controls.MaterialCheckbox chkModoGradativo;
        private System.Windows.Forms.Button materialButton3;
        private MaterialSkin.Controls.MaterialCheckbox chkCriptografada;
        private System.Windows.Forms.Button materialButton10;
        private MaterialSkin.Controls.MaterialCheckbox chkInvisivel;
        private System.Windows.Forms.Button materialButton13;
        private System.Windows.Forms.PictureBox pictureExtras;
        private MaterialSkin.Controls.MaterialCheckbox chkBuscarGrupoOutraConta;
        private System.Windows.Forms.Button materialButton4;
        private MaterialSkin.Controls.MaterialCheckbox chkMudarAba;
        private MaterialSkin.Controls.MaterialCheckbox chkTrocaDeAbas;
        private MaterialSkin.Controls.MaterialCheckbox chkMencionarTodosNoGrupo;
        private System.Windows.Forms.Panel mcDelay;
        private System.Windows.Forms.NumericUpDown numDelay;
        private System.Windows.Forms.DataGridView gridStatus;
        private System.Windows.Forms.Label lblPersentage;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnIniciar;
        private System.Windows.Forms.Button btnPausar;
        private System.Windows.Forms.Button btnParar;
        private System.Windows.Forms.Button btnHistoricos;
        private System.Windows.Forms.Button materialButton1;
        private System.Windows.Forms.Button materialButton9;
        private System.Windows.Forms.ContextMenuStrip contextMenuAquecimento;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.Timer timerPausado;
        private System.Windows.Forms.Timer timerExtras;
        private System.Windows.Forms.Timer timerEstouFazendoCampanha;
    }
}
