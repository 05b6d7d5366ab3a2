using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Contract.Commands
{
    public class CreateActivityActionCommand
    {
        public CreateActivityActionCommand()
        {
        }

        public FormDto Form { get; set; }

        /// <summary>
        /// Tokenized parameters for Activity such as Title and Description.<br />
        /// <value>{T:Page.title=New Contract}{D:Page.description=New Contract for {company}}</value><br />
        /// T - title <br />
        /// D - description
        /// </summary>
        public string Parameters { get; set; }
    }
}
