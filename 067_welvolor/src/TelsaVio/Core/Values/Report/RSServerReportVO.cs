/*
 * Points to a report on a remote report server. It holds the server URI, which is null until set,
 * the report path, the name of a credentials entry and a credentials object. The name and the
 * object are separate fields, and nothing here keeps them in step.
 */
using System;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    public class RSServerReportVO
    {
        private string _reportPath = "";
        private string _credentialsName = "";
        private Uri _reportServerUrl;
        private RSServerCredentialsVO _rsServerCredentials;

        public Uri ReportServerUrl { get { return _reportServerUrl; } set { _reportServerUrl = value; } }
        public string ReportPath { get { return _reportPath; } set { _reportPath = value; } }
        public string CredentialsName { get { return _credentialsName; } set { _credentialsName = value; } }
        public RSServerCredentialsVO RSServerCredentials { get { return _rsServerCredentials; } set { _rsServerCredentials = value; } }
    }

}
