using System;

namespace Structure
{
    /// <summary>
    /// Beinhaltet die übergebenen Daten bei einem Event einer DBA-Klasse.
    /// </summary>
    public class DBAEventArgs : EventArgs
    {
        /// <summary>DBA: vergebener Code für die übergebene Meldung.</summary>
        public int MessageCode { get; internal set; }
        /// <summary>DBA: vergebener Code für den Klarnamen der auslösenden Methode.</summary>
        public int DetailCode { get; internal set; }
        /// <summary>Übergebener Text.</summary>
        public string Message { get; internal set; }
        /// <summary>Exception, die den Event verursacht hat.</summary>
        public Exception ThrownException { get; internal set; }
        /// <summary>Name der auslösenden Methode.</summary>
        public string MethodeName { get; internal set; }
        /// <summary>Tag-Feld zum Transportieren von sonstigen Daten.</summary>
        public object Tag { get; internal set; }
    }
}
