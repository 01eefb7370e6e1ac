namespace WASender {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WASender.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdquiraPacoteDestaRotina {
            get {
                return ResourceManager.GetString("AdquiraPacoteDestaRotina", resourceCulture);
            }
        }
        
        public static string AnexarContato {
            get {
                return ResourceManager.GetString("AnexarContato", resourceCulture);
            }
        }
        
        public static string AquecimentoComunitario {
            get {
                return ResourceManager.GetString("AquecimentoComunitario", resourceCulture);
            }
        }
        
        public static string Aviso {
            get {
                return ResourceManager.GetString("Aviso", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string ChatBot {
            get {
                return ResourceManager.GetString("ChatBot", resourceCulture);
            }
        }
        
        public static string ComoAudioGravadoNaHora {
            get {
                return ResourceManager.GetString("ComoAudioGravadoNaHora", resourceCulture);
            }
        }
        
        public static string Continuar {
            get {
                return ResourceManager.GetString("Continuar", resourceCulture);
            }
        }
        
        public static string Desligado {
            get {
                return ResourceManager.GetString("Desligado", resourceCulture);
            }
        }
        
        public static string DuplicateValue {
            get {
                return ResourceManager.GetString("DuplicateValue", resourceCulture);
            }
        }
        
        public static string EnviarVideoBolha {
            get {
                return ResourceManager.GetString("EnviarVideoBolha", resourceCulture);
            }
        }
        
        public static string EscolherContas {
            get {
                return ResourceManager.GetString("EscolherContas", resourceCulture);
            }
        }
        
        public static string EstaAbrindoUmOutroChatBot {
            get {
                return ResourceManager.GetString("EstaAbrindoUmOutroChatBot", resourceCulture);
            }
        }
        
        public static string EsteRecursoNaoFuncionaGoogle {
            get {
                return ResourceManager.GetString("EsteRecursoNaoFuncionaGoogle", resourceCulture);
            }
        }
        
        public static string ExplicacaoCriptografar {
            get {
                return ResourceManager.GetString("ExplicacaoCriptografar", resourceCulture);
            }
        }
        
        public static string ExplicacaoInvisivel {
            get {
                return ResourceManager.GetString("ExplicacaoInvisivel", resourceCulture);
            }
        }
        
        public static string Feito {
            get {
                return ResourceManager.GetString("Feito", resourceCulture);
            }
        }
        
        public static string Files {
            get {
                return ResourceManager.GetString("Files", resourceCulture);
            }
        }
        
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        public static string FotoComoFigurinha {
            get {
                return ResourceManager.GetString("FotoComoFigurinha", resourceCulture);
            }
        }
        
        public static string Grupos {
            get {
                return ResourceManager.GetString("Grupos", resourceCulture);
            }
        }
        
        public static string LeituraMesmaConta {
            get {
                return ResourceManager.GetString("LeituraMesmaConta", resourceCulture);
            }
        }
        
        public static string Ligado {
            get {
                return ResourceManager.GetString("Ligado", resourceCulture);
            }
        }
        
        public static string Localizacao {
            get {
                return ResourceManager.GetString("Localizacao", resourceCulture);
            }
        }
        
        public static string MensagemCriptografada {
            get {
                return ResourceManager.GetString("MensagemCriptografada", resourceCulture);
            }
        }
        
        public static string MensagemInvisivel {
            get {
                return ResourceManager.GetString("MensagemInvisivel", resourceCulture);
            }
        }
        
        public static string ModoGradativoMsg {
            get {
                return ResourceManager.GetString("ModoGradativoMsg", resourceCulture);
            }
        }
        
        public static string MsgMudarDeConta {
            get {
                return ResourceManager.GetString("MsgMudarDeConta", resourceCulture);
            }
        }
        
        public static string MultiMessagingMode {
            get {
                return ResourceManager.GetString("MultiMessagingMode", resourceCulture);
            }
        }
        
        public static string NaoFoiFeito {
            get {
                return ResourceManager.GetString("NaoFoiFeito", resourceCulture);
            }
        }
        
        public static string NenhumNavegadorAberto {
            get {
                return ResourceManager.GetString("NenhumNavegadorAberto", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string Randomly {
            get {
                return ResourceManager.GetString("Randomly", resourceCulture);
            }
        }
        
        public static string RotateMessages {
            get {
                return ResourceManager.GetString("RotateMessages", resourceCulture);
            }
        }
        
        public static string SendAllMessagestoeachnumber {
            get {
                return ResourceManager.GetString("SendAllMessagestoeachnumber", resourceCulture);
            }
        }
        
        public static string Thisfieldstasdesabledifyouenteredonlyonemessage {
            get {
                return ResourceManager.GetString("Thisfieldstasdesabledifyouenteredonlyonemessage", resourceCulture);
            }
        }
        
        public static string Aquecedor {
            get {
                return ResourceManager.GetString("Aquecedor", resourceCulture);
            }
        }
        
        public static string AquecedorGrupos {
            get {
                return ResourceManager.GetString("AquecedorGrupos", resourceCulture);
            }
        }
        
        public static string EntrarGrupos {
            get {
                return ResourceManager.GetString("EntrarGrupos", resourceCulture);
            }
        }
        
        public static string Agendamento {
            get {
                return ResourceManager.GetString("Agendamento", resourceCulture);
            }
        }
        
        public static string MensagensUmaPorLinha {
            get {
                return ResourceManager.GetString("MensagensUmaPorLinha", resourceCulture);
            }
        }
        
        public static string Rodadas {
            get {
                return ResourceManager.GetString("Rodadas", resourceCulture);
            }
        }
        
        public static string Iniciar {
            get {
                return ResourceManager.GetString("Iniciar", resourceCulture);
            }
        }
        
        public static string LinksUmPorLinha {
            get {
                return ResourceManager.GetString("LinksUmPorLinha", resourceCulture);
            }
        }
        
        public static string NumerosUmPorLinha {
            get {
                return ResourceManager.GetString("NumerosUmPorLinha", resourceCulture);
            }
        }
        
        public static string UsarAlvos {
            get {
                return ResourceManager.GetString("UsarAlvos", resourceCulture);
            }
        }
        
        public static string Agendar {
            get {
                return ResourceManager.GetString("Agendar", resourceCulture);
            }
        }
        
        public static string Entrou {
            get {
                return ResourceManager.GetString("Entrou", resourceCulture);
            }
        }
        
        public static string Pendente {
            get {
                return ResourceManager.GetString("Pendente", resourceCulture);
            }
        }
        
        public static string PrecisaDuasContas {
            get {
                return ResourceManager.GetString("PrecisaDuasContas", resourceCulture);
            }
        }
    }
}
