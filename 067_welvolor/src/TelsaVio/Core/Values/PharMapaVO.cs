/*
 * Plain carrier of seven string values, exposed as get/set properties over private fields, with no
 * comparison markers, cloning or other logic.
 */
namespace TelsaVio.Core.Values
{
    public class PharMapaVO : BaseVO
    {
        /// <summary>
        /// Unlike most value objects in this namespace, these fields have no initializers. Every
        /// property reads null until assigned, so callers that format or compare them must allow
        /// for null.
        /// </summary>
        private string _kod;
        private string _nazev;
        private string _vdl;
        private string _lok;
        private string _mn_kc;
        private string _mn_ks;
        private string _obdobi;
        public string Kod
        {
            get { return _kod; }
            set { _kod = value; }
        }
        public string Nazev
        {
            get { return _nazev; }
            set { _nazev = value; }
        }
        public string Vdl
        {
            get { return _vdl; }
            set { _vdl = value; }
        }
        public string Lok
        {
            get { return _lok; }
            set { _lok = value; }
        }
        public string Mn_kc
        {
            get { return _mn_kc; }
            set { _mn_kc = value; }
        }
        public string Mn_ks
        {
            get { return _mn_ks; }
            set { _mn_ks = value; }
        }
        public string Obdobi
        {
            get { return _obdobi; }
            set { _obdobi = value; }
        }
        public PharMapaVO()
        {
        }
    }
}
