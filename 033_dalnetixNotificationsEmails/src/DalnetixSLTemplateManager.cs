/*
 * Loads a stored template by name through ITemplateStoreDao and turns it into a Template. Its Data
 * holds the stored bytes decoded as UTF-16 text, and its Description repeats the name.
 * EmailHelper.Render uses this manager for rendering.
 */
using System.IO;
using System.Text;
using Welvolor.Templates;
using Dalnetix.Templates.Dao.Contract;

namespace dalnetix.Notifications.Emails
{
	public class DalnetixSLTemplateManager : ITemplateManager
	{
		private readonly ITemplateStoreDao _templateStoreDao;

		public DalnetixSLTemplateManager(ITemplateStoreDao templateStoreDao)
		{
			_templateStoreDao = templateStoreDao;
		}

		public ITemplate GetTemplate(string key)
		{
			// Only the entry at index 0 of the lookup result is used, so any further templates
			// with the same name are ignored.
			var temp = _templateStoreDao.FindByName(key)[0];
			var template = new Template();
			template.Id = temp.Id.ToString();
			template.Name = temp.Name;
			template.Description = temp.Name;
			using (var sr = new StreamReader(new MemoryStream(temp.Data), Encoding.Unicode))
			{
				template.Data = sr.ReadToEnd();
			}
			return template;
		}

        public void CreateTemplate(ITemplate template)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveTemplate(string key)
        {
            throw new System.NotSupportedException();
        }
	}
}
