/*
 * Re-checks the license on a fixed schedule for the lifetime of the process. A single lazily
 * created instance owns a Windows Forms timer started in its constructor, so the first access to
 * Instance starts the schedule. Each tick asks LicenseControl.CheckLicenseFile for a result and
 * raises the required, validated or invalid events. On an invalid result or any exception it stops
 * the timer and shows a modal ModernLicenseDialog that can only be dismissed through its button.
 * It then launches a new copy of the executable and exits. Test mode only shortens the interval;
 * the flow is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FentaVia.Classes
{
    /// <summary>
    /// Classe responsável por validar a licença a cada 6 horas automaticamente
    /// </summary>
    public class TimedLicenseValidator
    {
        /// <summary>
        /// Created on first read of Instance and never replaced or disposed afterwards.
        /// </summary>
        private static TimedLicenseValidator _instance;
        private static readonly object _lock = new object();
        /// <summary>
        /// 6 hours is 21,600,000 ms, which fits in the int that Timer.Interval takes.
        /// </summary>
        private const int VALIDATION_HOURS = 6;
        private bool _testMode = false; // Modo de teste para reduzir o intervalo
        /// <summary>
        /// Read only while _testMode is true; SetTestMode sets both together.
        /// </summary>
        private int _testMinutes; // Tempo em minutos para teste

        private Timer _validationTimer;
        /// <summary>
        /// Guards against re-entry: CheckLicenseFile can show a MessageBox, whose message loop lets
        /// another Tick or a ForceValidation arrive while a check is still running.
        /// </summary>
        private bool _isValidating = false;
        /// <summary>
        /// Starts at construction time and moves forward only after a successful check, so failed
        /// or crashed checks do not reset it.
        /// </summary>
        private DateTime _lastValidation;

        // Evento para notificar quando a validação acontecer
        public event EventHandler<LicenseValidationEventArgs> LicenseValidationRequired;
        public event EventHandler<LicenseValidationEventArgs> LicenseValidated;
        public event EventHandler<LicenseValidationEventArgs> LicenseInvalid;

        /// <summary>
        /// Singleton para garantir apenas uma instância
        /// </summary>
        private TimedLicenseValidator()
        {
            _testMode = false;
            // Counts the first interval from object creation, so GetTimeUntilNextValidation starts
            // at the full interval.
            _lastValidation = DateTime.Now;
            InitializeTimer();
        }

        /// <summary>
        /// Inicializa o timer de validação
        /// </summary>
        private void InitializeTimer()
        {
            _validationTimer = new Timer();
            _validationTimer.Tick += OnValidationTimerTick;
            // The interval must be set before Start so the first tick already uses the production
            // or test spacing.
            UpdateTimerInterval();
            _validationTimer.Start();
        }

        /// <summary>
        /// Atualiza o intervalo do timer baseado no modo atual
        /// </summary>
        private void UpdateTimerInterval()
        {
            if (_testMode)
            {
                // Example: 5 minutes gives 5 * 60 * 1000 = 300,000 ms. The product stays within
                // int only up to 35,791 minutes.
                _validationTimer.Interval = _testMinutes * 60 * 1000; // Minutos em teste
            }
            else
            {
                _validationTimer.Interval = VALIDATION_HOURS * 60 * 60 * 1000; // 6 horas em produção
            }
        }

        /// <summary>
        /// Ativa o modo de teste com intervalo reduzido
        /// </summary>
        /// <param name="minutes">Minutos entre validações</param>
        public void SetTestMode(int minutes)
        {
            // Zero or negative values are rejected before any state changes, so a failed call
            // leaves the current mode intact.
            if (minutes <= 0)
            {
                throw new ArgumentException("Minutos deve ser maior que zero");
            }
            
            _testMode = true;
            _testMinutes = minutes;
            UpdateTimerInterval();
            
            System.Diagnostics.Debug.WriteLine($"⚠️ MODO DE TESTE ATIVADO: Verificação a cada {minutes} minutos");
        }

        /// <summary>
        /// Desativa o modo de teste e volta para 6 horas
        /// </summary>
        public void DisableTestMode()
        {
            _testMode = false;
            UpdateTimerInterval();
            System.Diagnostics.Debug.WriteLine("✅ Modo de teste desativado - Verificação a cada 6 horas");
        }

        /// <summary>
        /// Obtém a instância única da classe
        /// </summary>
        public static TimedLicenseValidator Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from creating two
                // timers.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new TimedLicenseValidator();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Evento do timer que executa a cada X horas
        /// </summary>
        private void OnValidationTimerTick(object sender, EventArgs e)
        {
            // A tick that arrives while a check is still in progress is dropped rather than
            // queued.
            if (_isValidating)
                return;

            PerformPeriodicValidation();
        }

        /// <summary>
        /// Executa a validação periódica da licença
        /// </summary>
        private void PerformPeriodicValidation()
        {
            // Set before anything that can pump messages; the finally block clears it on every
            // exit path that returns normally.
            _isValidating = true;

            try
            {
                // Taken before the check, so every event raised in this pass reports the gap up to
                // the start of the check, not its end.
                var timeSinceLastValidation = DateTime.Now - _lastValidation;
                
                // Notifica que uma validação está acontecendo
                LicenseValidationRequired?.Invoke(this, new LicenseValidationEventArgs
                {
                    TimeSinceLastValidation = timeSinceLastValidation,
                    ValidationTime = DateTime.Now
                });

                System.Diagnostics.Debug.WriteLine($"🔍 Validando licença... (Última validação: {timeSinceLastValidation.TotalMinutes:F1} minutos atrás)");

                // Executa a validação da licença
                bool isValid = ValidateLicense();

                if (isValid)
                {
                    // Only a successful check moves the baseline that GetTimeSinceLastValidation
                    // and GetTimeUntilNextValidation measure from.
                    _lastValidation = DateTime.Now;
                    LicenseValidated?.Invoke(this, new LicenseValidationEventArgs
                    {
                        TimeSinceLastValidation = timeSinceLastValidation,
                        ValidationTime = DateTime.Now,
                        IsValid = true
                    });

                    System.Diagnostics.Debug.WriteLine("✅ Licença válida - Próxima verificação em " + GetIntervalInfo());
                }
                else
                {
                    // Subscribers are notified before the timer stops and the blocking dialog
                    // appears, so they run while the application is still intact.
                    LicenseInvalid?.Invoke(this, new LicenseValidationEventArgs
                    {
                        TimeSinceLastValidation = timeSinceLastValidation,
                        ValidationTime = DateTime.Now,
                        IsValid = false
                    });

                    System.Diagnostics.Debug.WriteLine("❌ Licença inválida - Reiniciando aplicação");
                    
                    // Para a validação e mostra tela moderna de licença expirada
                    _validationTimer.Stop();
                    // Blocks until the dialog closes and then restarts the process, so control
                    // does not come back here in the normal case.
                    ShowModernLicenseExpiredDialog();
                }
            }
            catch (Exception ex)
            {
                // Any exception from event handlers or the check is treated like an invalid
                // license: same stop, same dialog, same restart.
                System.Diagnostics.Debug.WriteLine($"⚠️ Erro na validação periódica: {ex.Message}");
                
                // Em caso de erro, considera licença inválida e reinicia
                _validationTimer.Stop();
                ShowModernLicenseExpiredDialog();
            }
            finally
            {
                // Reached only if the restart path returns, for example when the dialog itself
                // throws.
                _isValidating = false;
            }
        }

        /// <summary>
        /// Valida a licença usando o método LicenseControl.CheckLicenseFile()
        /// </summary>
        private bool ValidateLicense()
        {
            try
            {
                // Verifica se a licença é válida
                bool licenseValid = false;
                string licenseMessage = string.Empty;

                // The check counts as passed only when the returned dictionary holds the key
                // "LicencaValida". Keys such as "false" or "false1" fall through and give false.
                var licResult = LicenseControl.CheckLicenseFile();
                foreach (KeyValuePair<object, object> keyValuePair in licResult)
                {
                    if (keyValuePair.Key.ToString().Equals("LicencaValida"))
                    {
                        licenseValid = true;
                        licenseMessage = (string)keyValuePair.Value;
                    }
                }

                return licenseValid;
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Erro na validação: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Mostra o diálogo moderno quando a licença expira
        /// </summary>
        private void ShowModernLicenseExpiredDialog()
        {
            // The using block disposes the form after ShowDialog returns, and the process restart
            // follows.
            using (var modernDialog = new ModernLicenseDialog())
            {
                modernDialog.ShowDialog();
                
                // Reinicia o programa
                RestartApplication();
            }
        }

        /// <summary>
        /// Reinicia a aplicação
        /// </summary>
        private void RestartApplication()
        {
            try
            {
                string appPath = Application.ExecutablePath;
                // Launches a second copy of the current executable before this one exits; if
                // launching throws, the catch still exits.
                System.Diagnostics.Process.Start(appPath);
                Environment.Exit(0);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Erro ao reiniciar aplicação: " + ex.Message);
                // Se não conseguir reiniciar, pelo menos fecha o programa
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Força uma validação manual (para testes ou eventos especiais)
        /// </summary>
        public void ForceValidation()
        {
            // Runs synchronously on the caller's thread, including the dialog and restart if the
            // license is invalid.
            if (!_isValidating)
            {
                PerformPeriodicValidation();
            }
        }

        /// <summary>
        /// Obtém o tempo que passou desde a última validação
        /// </summary>
        public TimeSpan GetTimeSinceLastValidation()
        {
            return DateTime.Now - _lastValidation;
        }

        /// <summary>
        /// Obtém o tempo restante até a próxima validação
        /// </summary>
        public TimeSpan GetTimeUntilNextValidation()
        {
            // Computed from _lastValidation, not from the timer's own schedule. Example: test mode
            // at 10 minutes with 4 minutes elapsed gives 6 minutes.
            var nextValidation = _testMode ? 
                TimeSpan.FromMinutes(_testMinutes) : 
                TimeSpan.FromHours(VALIDATION_HOURS);
            var timeSinceLastValidation = DateTime.Now - _lastValidation;
            var timeUntilNext = nextValidation - timeSinceLastValidation;
            
            // Clamped so an overdue or failed check reports zero rather than a negative span.
            return timeUntilNext > TimeSpan.Zero ? timeUntilNext : TimeSpan.Zero;
        }

        /// <summary>
        /// Verifica se o modo de teste está ativo
        /// </summary>
        public bool IsTestMode()
        {
            return _testMode;
        }

        /// <summary>
        /// Obtém informação do intervalo atual
        /// </summary>
        public string GetIntervalInfo()
        {
            // Produces text such as "10 minuto(s)" or "6 hora(s)" for the debug log.
            return _testMode ? 
                $"{_testMinutes} minuto(s)" : 
                $"{VALIDATION_HOURS} hora(s)";
        }

        /// <summary>
        /// Obtém o intervalo de validação em horas
        /// </summary>
        public int GetValidationHours()
        {
            return VALIDATION_HOURS;
        }

        /// <summary>
        /// Para a validação (usar apenas para casos específicos)
        /// </summary>
        public void StopValidation()
        {
            // The null-conditional only matters before InitializeTimer; the constructor always
            // creates the timer.
            _validationTimer?.Stop();
        }

        /// <summary>
        /// Reinicia a validação
        /// </summary>
        public void StartValidation()
        {
            _validationTimer?.Start();
        }
    }

    /// <summary>
    /// Argumentos do evento de validação de licença
    /// </summary>
    public class LicenseValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Filled in all three events; IsValid is left at false for LicenseValidationRequired
        /// because the outcome is not known yet.
        /// </summary>
        public TimeSpan TimeSinceLastValidation { get; set; }
        public DateTime ValidationTime { get; set; }
        public bool IsValid { get; set; }
    }

    /// <summary>
    /// Tela moderna para exibir quando a licença expira
    /// </summary>
    public class ModernLicenseDialog : Form
    {
        private Panel mainPanel;
        private PictureBox iconBox;
        private Label titleLabel;
        private Label messageLabel;
        private Button closeButton;

        public ModernLicenseDialog()
        {
            // Order matters: SetupModernStyle reads the sizes of mainPanel and closeButton, so
            // those controls must already exist.
            InitializeComponents();
            SetupModernStyle();
            SetupSecurityFeatures();
        }

        private void InitializeComponents()
        {
            // Configurações da janela
            this.Size = new System.Drawing.Size(500, 300);
            this.StartPosition = FormStartPosition.CenterScreen;
            // Without a border there is no title-bar close box, and TopMost with no taskbar entry
            // keeps the window in front.
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 245);
            this.TopMost = true;
            this.ShowInTaskbar = false;

            // Painel principal
            mainPanel = new Panel
            {
                Size = new System.Drawing.Size(480, 280),
                Location = new System.Drawing.Point(10, 10),
                BackColor = System.Drawing.Color.White
            };
            this.Controls.Add(mainPanel);

            // Ícone moderno (vermelho)
            iconBox = new PictureBox
            {
                Size = new System.Drawing.Size(64, 64),
                Location = new System.Drawing.Point(218, 30),
                SizeMode = PictureBoxSizeMode.CenterImage
            };
            
            // Criar ícone de erro vermelho
            var errorIcon = new System.Drawing.Bitmap(64, 64);
            // Draws the 64x64 icon in code: a red circle inset 2 px, and a white X from (20,20) to
            // (44,44) in both directions.
            using (var g = System.Drawing.Graphics.FromImage(errorIcon))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                
                // Desenhar círculo vermelho de fundo
                using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(220, 53, 69)))
                {
                    g.FillEllipse(brush, 2, 2, 60, 60);
                }
                
                // Desenhar X branco
                using (var pen = new System.Drawing.Pen(System.Drawing.Color.White, 4))
                {
                    pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                    pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                    g.DrawLine(pen, 20, 20, 44, 44);
                    g.DrawLine(pen, 44, 20, 20, 44);
                }
            }
            iconBox.Image = errorIcon;
            mainPanel.Controls.Add(iconBox);

            // Título moderno
            titleLabel = new Label
            {
                Text = "Licença Expirada",
                Font = new System.Drawing.Font("Segoe UI", 18, System.Drawing.FontStyle.Bold),
                ForeColor = System.Drawing.Color.FromArgb(33, 37, 41),
                AutoSize = false,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Size = new System.Drawing.Size(460, 40),
                Location = new System.Drawing.Point(10, 110)
            };
            mainPanel.Controls.Add(titleLabel);

            // Mensagem moderna
            messageLabel = new Label
            {
                Text = "Sua licença expirou ou está inválida.\n\nO programa será reiniciado para renovação.",
                Font = new System.Drawing.Font("Segoe UI", 11, System.Drawing.FontStyle.Regular),
                ForeColor = System.Drawing.Color.FromArgb(108, 117, 125),
                AutoSize = false,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Size = new System.Drawing.Size(460, 60),
                Location = new System.Drawing.Point(10, 155)
            };
            mainPanel.Controls.Add(messageLabel);

            // Botão moderno
            closeButton = new Button
            {
                Text = "Reiniciar Agora",
                Font = new System.Drawing.Font("Segoe UI", 10, System.Drawing.FontStyle.Bold),
                Size = new System.Drawing.Size(160, 40),
                Location = new System.Drawing.Point(160, 225),
                FlatStyle = FlatStyle.Flat,
                BackColor = System.Drawing.Color.FromArgb(220, 53, 69),
                ForeColor = System.Drawing.Color.White,
                Cursor = Cursors.Hand
            };
            closeButton.FlatAppearance.BorderSize = 0;
            // Close raises FormClosing with CloseReason.UserClosing; it gets through because the
            // button has focus at that moment.
            closeButton.Click += (s, e) => this.Close();
            
            // Efeito hover moderno
            closeButton.MouseEnter += (s, e) => 
            {
                closeButton.BackColor = System.Drawing.Color.FromArgb(200, 35, 51);
            };
            closeButton.MouseLeave += (s, e) => 
            {
                closeButton.BackColor = System.Drawing.Color.FromArgb(220, 53, 69);
            };
            
            mainPanel.Controls.Add(closeButton);
        }

        private void SetupSecurityFeatures()
        {
            // Captura a tecla de atalho Alt+F4
            this.KeyPreview = true;
            // KeyPreview lets the form see keys before the focused control does; marking Alt+F4 as
            // handled suppresses it.
            this.KeyDown += (s, e) =>
            {
                // Bloqueia Alt+F4
                if (e.Alt && e.KeyCode == Keys.F4)
                {
                    e.Handled = true;
                    return;
                }
            };

            // Bloqueia fechamento pelo usuário fora do botão
            this.FormClosing += (s, e) =>
            {
                // Só permite fechamento via botão "Reiniciar Agora"
                if (e.CloseReason == CloseReason.UserClosing && !closeButton.Focused)
                {
                    if (e.CloseReason == CloseReason.TaskManagerClosing || 
                        e.CloseReason == CloseReason.WindowsShutDown)
                    {
                        return;
                    }
                    
                    // Cancels any user-initiated close while the button lacks focus, which covers
                    // the system menu and other close gestures.
                    e.Cancel = true;
                }
            };

            // Força a janela a ficar em foco
            this.Shown += (s, e) =>
            {
                this.Activate();
                this.Focus();
                // Puts focus on the button right away, which is the state the FormClosing handler
                // checks for.
                closeButton.Focus();
            };
        }

        private void SetupModernStyle()
        {
            // Arredondar cantos do painel principal
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            // The AddArc size is the width and height of the ellipse's bounding box. Each corner
            // is therefore a 15 by 15 quarter ellipse placed at the four corners of the 480 by 280
            // panel.
            int radius = 15;
            var rect = new System.Drawing.Rectangle(0, 0, mainPanel.Width, mainPanel.Height);
            
            path.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            path.AddArc(rect.Right - radius, rect.Y, radius, radius, 270, 90);
            path.AddArc(rect.Right - radius, rect.Bottom - radius, radius, radius, 0, 90);
            path.AddArc(rect.X, rect.Bottom - radius, radius, radius, 90, 90);
            path.CloseFigure();
            
            // The Region clips drawing and mouse input to the rounded shape, so the cut-off
            // corners show the form underneath.
            mainPanel.Region = new System.Drawing.Region(path);

            // Arredondar cantos do botão
            var buttonPath = new System.Drawing.Drawing2D.GraphicsPath();
            int buttonRadius = 8;
            // Same construction as the panel with an 8 px box; the rectangle starts at (0,0)
            // because a Region uses the control's own coordinates.
            var buttonRect = new System.Drawing.Rectangle(0, 0, closeButton.Width, closeButton.Height);
            
            buttonPath.AddArc(buttonRect.X, buttonRect.Y, buttonRadius, buttonRadius, 180, 90);
            buttonPath.AddArc(buttonRect.Right - buttonRadius, buttonRect.Y, buttonRadius, buttonRadius, 270, 90);
            buttonPath.AddArc(buttonRect.Right - buttonRadius, buttonRect.Bottom - buttonRadius, buttonRadius, buttonRadius, 0, 90);
            buttonPath.AddArc(buttonRect.X, buttonRect.Bottom - buttonRadius, buttonRadius, buttonRadius, 90, 90);
            buttonPath.CloseFigure();
            
            closeButton.Region = new System.Drawing.Region(buttonPath);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            // Desenhar sombra moderna
            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // The rectangle matches the panel's bounds exactly, so the gradient is visible
                // only where the rounded panel corners are clipped away.
                path.AddRectangle(new System.Drawing.Rectangle(10, 10, 480, 280));
                
                using (var brush = new System.Drawing.Drawing2D.PathGradientBrush(path))
                {
                    // Alpha 50 black at the center fades to fully transparent at the path edge.
                    brush.CenterColor = System.Drawing.Color.FromArgb(50, 0, 0, 0);
                    brush.SurroundColors = new System.Drawing.Color[] { System.Drawing.Color.FromArgb(0, 0, 0, 0) };
                    e.Graphics.FillPath(brush, path);
                }
            }
        }
    }
}
