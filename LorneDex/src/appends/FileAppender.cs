/*
 * Writes log lines to one file and rotates that file by calendar day. The file is checked once, at
 * construction. If it was last written on an earlier day, it is renamed with that day's date
 * appended; if it does not exist, its folder and an empty file are created. Each Append opens the
 * file in append mode, writes one line and closes it, so the file is not held open between calls.
 * Rotation happens only at construction, so a long-lived appender keeps writing to the same file
 * after midnight.
 */
using System;
using System.IO;
namespace LorneDex.appends
{
    public class FileAppender : Appender
    {
        string _nomeArquivo;
        public FileAppender(string nomeArquivo)
        {
            _nomeArquivo = nomeArquivo;
            // A failure while checking, renaming or creating is ignored; the appender is still
            // built, and later writes report their own errors.
            try
            {
                AnalisarArquivo(nomeArquivo);
            }
            catch (Exception)
            {

            }
        }

        void AnalisarArquivo(string nomeArquivo)
        {
            FileInfo arq = new FileInfo(nomeArquivo);
            if (arq.Exists)
            {//se nao é do mesmo ano
                // Together the three checks mean "not the same calendar date": last written 5
                // March 2024 and now 6 March 2024 differ only in the day, so the file is renamed.
                if (arq.LastWriteTime.Year != DateTime.Now.Year)
                {
                    AlterarNomeArquivo(nomeArquivo);
                    return;
                }
                else if (arq.LastWriteTime.Month != DateTime.Now.Month)
                {//se nao é do mesmo mes
                    AlterarNomeArquivo(nomeArquivo);
                    return;
                }
                else if (arq.LastWriteTime.Day != DateTime.Now.Day)
                {//se nao é do mesmo dia
                    AlterarNomeArquivo(nomeArquivo);
                    return;
                }
            }
            else
            { //criar o arquivo
                string endPasta = arq.DirectoryName;
                if (!Directory.Exists(endPasta))
                {
                    Directory.CreateDirectory(endPasta);
                }
                // Closing releases the handle that Create opened, so Append can open the file
                // afterwards.
                FileStream arquivo = arq.Create();
                arquivo.Close();
            }
        }

        //alterar o nome para nomeAntigoAnoMesDia.log
        void AlterarNomeArquivo(string nomeArquivo)
        {

            // The path is split on every dot, so only the text after the last dot is kept as the
            // extension; for "C:\Logs\log.log" on 5 March 2024 the new name is
            // "C:\Logs\log20240305.log", and a path without any dot just ends with the date.
            string[] partes = nomeArquivo.Split('.');
            string extensao = partes.Length > 1 ? "." + partes[partes.Length - 1] : "";
            string novoNome = partes[0];
            for (int i = 1; i < partes.Length - 1; i++)
            {
                novoNome += "." + partes[i];
            }
            FileInfo arq = new FileInfo(nomeArquivo);
            // The date is the file's last write, not today, so the renamed file is named after the
            // day its lines were written; month and day are padded to two digits.
            novoNome += arq.LastWriteTime.Year;
            if (arq.LastWriteTime.Month < 10)
            {
                novoNome += "0" + arq.LastWriteTime.Month;
            }
            else
            {
                novoNome += arq.LastWriteTime.Month;
            }
            if (arq.LastWriteTime.Day < 10)
            {
                novoNome += "0" + arq.LastWriteTime.Day;
            }
            else
            {
                novoNome += arq.LastWriteTime.Day;
            }
            novoNome += extensao;
            try
            {
                // If the target name already exists, e.g. from an earlier rotation of the same
                // day, the move fails silently and the file stays in place and keeps receiving
                // lines.
                File.Move(nomeArquivo, novoNome);
            }
            catch (Exception)
            {
            }
        }
        public bool Append(string texto)
        {

            // Opened outside the try, so a failure to open the file goes to the caller instead of
            // being returned as false.
            StreamWriter s = new StreamWriter(_nomeArquivo, true, System.Text.Encoding.Default);
            try
            {
                s.WriteLine(texto);

            }
            catch (Exception ex)
            {
                this.Exception = ex;
                // The file is released even when the failed line cannot be flushed either.
                try
                {
                    s.Dispose();
                }
                catch (Exception)
                {
                }
                return false;
            }
            s.Close();
            return true;
        }

        /// <summary>
        /// Builds one line from the entry and leaves out empty parts. Time 5 March 2024
        /// 09:07:03.045, Classe "Pedido" and message "ok" give "(05/03/2024 09:07:03.045) - Classe:
        /// [Pedido] - ok".
        /// </summary>
        public bool Append(LogInfo log)
        {
            string texto = "(";
            texto += FormatarData(log.Time) + ")";
            if (log.Classe.Length > 0)
            {
                texto += " - Classe: [" + log.Classe + "]";
            }
            if (log.Funcao.Length > 0)
            {
                texto += " - Função: [" + log.Funcao + "]";
            }
            if (log.Usuario.Length > 0)
            {
                texto += " - Usuario: [" + log.Usuario + "]";
            }
            // -1 is the initial value in LogInfo and means no line number was set.
            if (log.NumeroLinha != -1)
            {
                texto += " - Linha: [" + log.NumeroLinha + "]";
            }
            if (log.Mensagem.Length > 0)
            {
                texto += " - " + log.Mensagem;
            }
            if (log.Excecao != null)
            {
                // The trailing "\n" plus the line end from WriteLine leave an empty line after
                // each entry that carries an exception.
                texto += " - Exceção: " + log.Excecao.Message + " - StackTrace: " + log.Excecao.StackTrace + "\n";
            }
            try
            {
                using (StreamWriter s = new StreamWriter(_nomeArquivo, true, System.Text.Encoding.Default))
                {

                    try
                    {
                        s.WriteLine(texto);
                    }
                    catch (Exception ex)
                    {
                        this.Exception = ex;
                        // On a write failure the exception is kept in the Exception property and
                        // false is returned; so it is when the file cannot be opened, below.
                        return false;
                    }
                    s.Close();
                }
            }catch (Exception ex)
            {
                this.Exception = ex;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces day/month/year hour:minute:second.millisecond on a 24-hour clock, with zero
        /// padding.
        /// </summary>
        string FormatarData(DateTime dateTime)
        {
            string texto;
            texto = Completar(dateTime.Day);
            texto += "/" + Completar(dateTime.Month);
            texto += "/" + dateTime.Year;
            texto += " " + Completar(dateTime.Hour);
            texto += ":" + Completar(dateTime.Minute);
            texto += ":" + Completar(dateTime.Second);
            texto += "." + CompletarMilissegundo(dateTime.Millisecond);
            return texto;
        }

        string Completar(int num)
        {
            if (num < 10)
            {
                return "0" + num;
            }
            else return num + "";
        }

        /// <summary>
        /// Pads to three digits: 7 gives "007", 45 gives "045", 123 stays "123".
        /// </summary>
        string CompletarMilissegundo(int num)
        {
            if (num < 10)
            {
                return "00" + num;
            }
            else if (num < 100) return "0" + num;
            return num + "";
        }

        /// <summary>
        /// Holds the last write failure; a later successful Append does not clear it.
        /// </summary>
        public Exception Exception { get; set; }
    }
}
