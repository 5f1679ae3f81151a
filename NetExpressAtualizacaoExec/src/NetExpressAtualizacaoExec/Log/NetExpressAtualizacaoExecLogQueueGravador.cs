/*
 * Writes queued log lines to a log file from a worker built on ThreadProcesso, with one shared
 * instance created lazily through Instance. Each Processar pass first checks the file with
 * VerificarArquivoLog, which hands a file from an earlier day to RenomeaArquivoLog. It then
 * appends entries from the shared NetExpressLogQueue until the queue is empty or the worker is
 * paused. On failure it creates the missing folders and re-enters itself, with CountExecException
 * limiting those retries.
 */
using NetExpressUpdaterUtil.Log;
using NetExpressUpdaterUtil.Utils;
using LorneDex;
using System;
using System.IO;
using System.Text;

namespace NetExpressAtualizacaoExec.Log
{
    public class NetExpressAtualizacaoExecLogQueueGravador : ThreadProcesso
    {
        private static NetExpressAtualizacaoExecLogQueueGravador gravador;

        /// <summary>
        /// Counts recursive Processar retries over the instance's whole life; it is only ever
        /// incremented, so at most three retries happen in total.
        /// </summary>
        private int CountExecException;

        private NetExpressAtualizacaoExecLogQueueGravador()
        {
            _timeWait = 5000;
        }

        /// <summary>
        /// The constructor is private, so this getter is the only way to get an instance; it
        /// creates one on first access.
        /// </summary>
        public static NetExpressAtualizacaoExecLogQueueGravador Instance
        {
            get
            {
                if (gravador == null)
                {
                    gravador = new NetExpressAtualizacaoExecLogQueueGravador();
                }

                return gravador;
            }
        }

        /// <summary>
        /// Verifica se o arquivo de log existe; se ele foi gravado em um dia diferente, renomeia o arquivo, senão o cria
        /// </summary>
        /// <param name="urlLogEnd"></param>
        private void VerificarArquivoLog(string urlLogEnd)
        {
            FileInfo arquivoLog = new FileInfo(urlLogEnd);
            // A file last written today is kept for appending. A file whose year, month or day
            // differs is renamed aside, and the append-mode StreamWriter in Processar then creates
            // a fresh file under the original name.
            if (arquivoLog.Exists)
            {
                if (arquivoLog.LastWriteTime.Year != DateTime.Now.Year)
                {
                    RenomeaArquivoLog(urlLogEnd);
                }
                else if (arquivoLog.LastWriteTime.Month != DateTime.Now.Month)
                {
                    RenomeaArquivoLog(urlLogEnd);
                }
                else if (arquivoLog.LastWriteTime.Day != DateTime.Now.Day)
                {
                    RenomeaArquivoLog(urlLogEnd);
                }
            }
            else
            {
                string diretorio = arquivoLog.DirectoryName;
                if (!Directory.Exists(diretorio))
                {
                    Directory.CreateDirectory(diretorio);
                }

                FileStream fs = arquivoLog.Create();
                fs.Close();
            }
        }

        /// <summary>
        /// Renomeia o arquivo de log adicionando a data em que ele foi criado/atualizado
        /// </summary>
        /// <param name="urlLogEnd"></param>
        private void RenomeaArquivoLog(string urlLogEnd)
        {
            string[] urlLogEndAux = urlLogEnd.Split('.');
            // The text after the last dot becomes the extension; for example "app.log" splits into
            // "app" and "log", giving ".log".
            string extensao = urlLogEndAux.Length > 1 ? "." + urlLogEndAux[urlLogEndAux.Length - 1] : "";
            // A path whose folders hold dots is rebuilt by the loop below; a path without any dot
            // just ends with the date.
            string urlLogEndNovo = urlLogEndAux[0];
            for (int i = 1; i < urlLogEndAux.Length - 1; i++)
            {
                urlLogEndNovo += "." + urlLogEndAux[i];
            }
            FileInfo arquivoLog = new FileInfo(urlLogEnd);

            // The last-write date follows the base name directly, with month and day padded to two
            // digits, so "app.log" last written on day 7 of month 3 becomes "app", then the year,
            // then "-03-07.log".
            urlLogEndNovo += arquivoLog.LastWriteTime.Year;
            if (arquivoLog.LastWriteTime.Month < 10)
            {
                urlLogEndNovo += "-0" + arquivoLog.LastWriteTime.Month;
            }
            else
            {
                urlLogEndNovo += "-" + arquivoLog.LastWriteTime.Month;
            }
            if (arquivoLog.LastWriteTime.Day < 10)
            {
                urlLogEndNovo += "-0" + arquivoLog.LastWriteTime.Day;
            }
            else
            {
                urlLogEndNovo += "-" + arquivoLog.LastWriteTime.Day;
            }

            urlLogEndNovo += extensao;

            try
            {
                File.Move(urlLogEnd, urlLogEndNovo);
            }
            catch (Exception)
            {
                return;
            }
        }

        protected override void Processar()
        {
            NetExpressLogQueue fila = NetExpressLogQueue.Instance;
            string urllogEnd = NetExpressAtualizacaoExecConfigLog.getEndLog();
            try
            {
                VerificarArquivoLog(urllogEnd);
                // Append mode keeps earlier lines; the system default encoding is used.
                StreamWriter sw = new StreamWriter(urllogEnd, true, Encoding.Default);

                try
                {
                    // Pausing stops the loop early; entries not yet taken stay queued for a later
                    // pass.
                    while (!fila.IsEmpty && !IsPaused)
                    {
                        string log = fila.Get();
                        sw.WriteLine(log);
                    }
                    sw.Close();
                }
                catch (Exception e)
                {
                    if (sw != null)
                    {
                        try
                        {
                            sw.Close();
                        }
                        catch (IOException e1) { }
                    }

                    //Cria as pastas que estão faltando.
                    try
                    {
                        // Each prefix of the path that ends in a backslash is a folder, created
                        // when missing.
                        string[] partesCaminho = urllogEnd.Split('\\');

                        string enderecoArquivoLog = "";
                        DirectoryInfo fi;
                        // The last part is the file name, so only the parts before it become
                        // folders.
                        for (int i = 0; i < partesCaminho.Length - 1; i++)
                        {
                            enderecoArquivoLog += partesCaminho[i] + "\\";
                            fi = new DirectoryInfo(enderecoArquivoLog);
                            if (!fi.Exists)
                            {
                                fi.Create();
                            }
                        }

                        // When folder creation succeeds there is no retry; entries still queued
                        // wait for the next pass.
                        if (sw!=null)
                            sw.Close();
                    }
                    catch(Exception exc)
                    {
                        // The whole pass runs again recursively while fewer than three retries
                        // have been used.
                        if (CountExecException < 3)
                        {
                            CountExecException++;
                            Processar();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // This catch handles failures in checking the log file or opening the writer,
                // under the same retry limit.
                if (CountExecException < 3)
                {
                    CountExecException++;
                    Processar();
                }
            }
        }
    }
}
