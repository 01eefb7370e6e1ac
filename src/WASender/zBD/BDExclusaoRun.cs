/*
 * The program's SQLite database (WASender.db in the data folder): the chatbot's exclusion list
 * and the history of sends.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace WASender.zBD
{
    public static class BDExclusaoRun
    {
        /// <summary>
        /// Recomputed on each access, so it follows whatever Config.GetDataFolder() returns at that
        /// moment.
        /// </summary>
        public static string CaminhoBanco => Path.Combine(Config.GetDataFolder(), "WASender.db");

        /// <summary>
        /// Each method below opens its own connection here and disposes it. Both CREATE TABLE IF
        /// NOT EXISTS statements run on every open, so the tables exist before any insert or
        /// select, even in a brand-new file, and do nothing afterwards.
        /// </summary>
        public static SQLiteConnection AbrirConexao()
        {
            var conexao = new SQLiteConnection("Data Source=" + CaminhoBanco);
            conexao.Open();
            using (var cmd = new SQLiteCommand(
                "CREATE TABLE IF NOT EXISTS ListaExclusaoChatBot (Id INTEGER PRIMARY KEY AUTOINCREMENT, Telefone TEXT, Nome TEXT, Bloquear INTEGER, Data TEXT);" +
                "CREATE TABLE IF NOT EXISTS Historico (Id INTEGER PRIMARY KEY AUTOINCREMENT, Data TEXT, Conta TEXT, Destino TEXT, Status TEXT);", conexao))
                cmd.ExecuteNonQuery();
            return conexao;
        }

        /// <summary>
        /// Each call adds a new row, and nothing here stops the same number from being stored
        /// twice. Bloquear is stored as 1 or 0.
        /// </summary>
        public static void SalvarTelefoneListaExclusaoChatBot(bool bloquear, string number, string nome)
        {
            using (var conexao = AbrirConexao())
            using (var cmd = new SQLiteCommand("INSERT INTO ListaExclusaoChatBot (Telefone, Nome, Bloquear, Data) VALUES (@telefone, @nome, @bloquear, @data)", conexao))
            {
                cmd.Parameters.AddWithValue("@telefone", number);
                cmd.Parameters.AddWithValue("@nome", nome);
                cmd.Parameters.AddWithValue("@bloquear", bloquear ? 1 : 0);
                // The fixed-width local-time text sorts in the same order as the times it records.
                cmd.Parameters.AddWithValue("@data", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Records a send for the run history.</summary>
        public static void SalvarHistorico(string conta, string destino, string status)
        {
            using (var conexao = AbrirConexao())
            using (var cmd = new SQLiteCommand("INSERT INTO Historico (Data, Conta, Destino, Status) VALUES (@data, @conta, @destino, @status)", conexao))
            {
                cmd.Parameters.AddWithValue("@data", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // A null account is stored as an empty string, so ListarHistorico's GetString
                // meets no NULL in rows written here.
                cmd.Parameters.AddWithValue("@conta", conta ?? "");
                cmd.Parameters.AddWithValue("@destino", destino);
                cmd.Parameters.AddWithValue("@status", status);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The recorded sends, newest first: date, account, group or number, status.</summary>
        public static List<string[]> ListarHistorico()
        {
            var linhas = new List<string[]>();
            // The "newest first" order comes from the autoincrement Id, not from the Data text.
            using (var conexao = AbrirConexao())
            using (var cmd = new SQLiteCommand("SELECT Data, Conta, Destino, Status FROM Historico ORDER BY Id DESC", conexao))
            using (var leitor = cmd.ExecuteReader())
                while (leitor.Read())
                    linhas.Add(new[] { leitor.GetString(0), leitor.GetString(1), leitor.GetString(2), leitor.GetString(3) });
            return linhas;
        }
    }
}
