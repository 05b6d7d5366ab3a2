/*
 * Describes a processing file type: its ProcessType, name, key, the InputClass and ExportClass
 * strings and three mapping field strings. Every property is virtual and has no logic.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess
{
    public class ProcessFileType
    {
        #region Properties (9) 

        public virtual int Id { get; set; }

        public virtual ProcessType ProcessType { get; set; }

        public virtual string Name { get; set; }

        public virtual string Key { get; set; }

        public virtual string InputClass { get; set; }

        public virtual string MappingField1 { get; set; }

        public virtual string MappingField2 { get; set; }

        public virtual string MappingField3 { get; set; }

        public virtual string ExportClass { get; set; }
        #endregion Properties 



    }
}
