using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace NetExpressRegra.JvJson
{
    /*	
     *	NOME : JvCheckVersion
     * *
     * DESCRIÇÃO 
     * 
     * Classe que retorna lista de versões compiladas do JV
     * 
     */
    public class JvCheckVersion
    {
        /// <summary>
        /// Collects lines from both stdout and stderr, in arrival order.
        /// </summary>
        List<string> fListaSaida;        
        public JvCheckVersion()
        {
            fListaSaida = new List<string>();
        }              
        /// <summary>
        /// The list is never cleared, so calling this again on the same instance appends a second
        /// run's output.
        /// </summary>
        public List<string> returnJvCheckVersion()
        {                        
            _Executar();
            return fListaSaida;

        }
        /// <summary>
        /// Runs "java -version" hidden. Any start failure is swallowed and false is returned, leaving
        /// the list unchanged. True only on exit code 0.
        /// </summary>
        private bool _Executar()
        {
            bool executar = false;
            Process process = new Process();
            try
            {
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = "java";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.Arguments = "-version";
                process.OutputDataReceived += new DataReceivedEventHandler(SaidaPadraoSetada);
                process.ErrorDataReceived += new DataReceivedEventHandler(SaidaErroSetada);
                bool started = process.Start();
                // Asynchronous reading of both streams avoids blocking when one pipe fills while
                // the other is being waited on.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();                
                // The parameterless WaitForExit also waits for the redirected streams to reach end
                // of file, so every line is in the list before it is returned.
                process.WaitForExit();
                executar = process.ExitCode == 0;
            }
            catch
            { }
            process.Dispose();
            return executar;    
    	    
        }

        private void SaidaPadraoSetada(Object sendProcess, DataReceivedEventArgs saidaLinhaPadrao)
            {
                // A null Data marks end of stream and must not be added. Both streams' handlers run
                // on threads of their own, so each add holds the list.
                if (saidaLinhaPadrao.Data != null)
                    lock (fListaSaida) fListaSaida.Add(saidaLinhaPadrao.Data);
            }
        private void SaidaErroSetada(Object sendProcess, DataReceivedEventArgs saidaLinhaPadrao)
            {
                if (saidaLinhaPadrao.Data != null)
                    lock (fListaSaida) fListaSaida.Add(saidaLinhaPadrao.Data);
            }
    }
}
