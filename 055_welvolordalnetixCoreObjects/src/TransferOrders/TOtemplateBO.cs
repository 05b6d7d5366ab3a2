/*
 * Wraps one TOtemplateVO and forwards saving, finding and listing to the TOtemplateDO singleton.
 * ensureLoaded loads the wrapped value if needed and swaps its Type for the shared instance from
 * DramerexTypeSL. GetListForUser likewise swaps each template's FSM type for the one cached in
 * TOTemplateFSMTypeSL. IsModuleUsingWarehouses derives a yes or no from the transfer-orders module
 * settings or, failing those, from existing items, and keeps that answer for the life of the
 * process.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql.TransferOrders;

namespace welvolor.dalnetix.Core.Objects.TransferOrders
{
    public class TOtemplateBO : IBusinessObject
    {
        private TOtemplateVO _vo = new TOtemplateVO();
        /// <summary>
        /// Null until IsModuleUsingWarehouses first runs; no code here resets it, so later changes
        /// to settings or items are not seen.
        /// </summary>
        private static bool? _isModuleUsingWarehouses;

        public TOtemplateBO()
        {
        }

        public TOtemplateBO(TOtemplateVO pVO)
        {
            _vo = (pVO == null ? new TOtemplateVO() : pVO);
        }

        public TOtemplateVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool SyncSave(TOtemplateVO pTOtemplate)
        {
            return TOtemplateDO.Instance.SyncSave(pTOtemplate);
        }

        public bool Save(TOtemplateVO pTOtemplate, UserVO pChangeUser)
        {
            return TOtemplateDO.Instance.SaveValue(pTOtemplate, pChangeUser);
        }

        public TOtemplateVO Find(TOtemplateVO pTOtemplate)
        {
            return TOtemplateDO.Instance.Find(pTOtemplate);
        }

        /// <summary>
        /// Reports only whether the data object found a match for the wrapped value.
        /// </summary>
        public bool Find()
        {
            return TOtemplateDO.Instance.Find(_vo) != null;
        }

        public static List<TOtemplateVO> List()
        {
            return TOtemplateDO.Instance.List();
        }

        public List<TOtemplateVO> List(DateTime? pDateFrom, DateTime? pDateTo,
            Guid? pFsmTypeId = null)
        {
            return TOtemplateDO.Instance.List(pDateFrom, pDateTo, pFsmTypeId);
        }

        public List<TOtemplateVO> List(Guid salesDiscount, DateTime? pDateFrom, DateTime? pDateTo,
            Guid? pFsmTypeId = null)
        {
            return TOtemplateDO.Instance.List(salesDiscount, pDateFrom, pDateTo, pFsmTypeId);
        }

        public static List<TOtemplateVO> ListWithDetails(DateTime pDate)
        {
            return TOtemplateDO.Instance.ListWithDetails(pDate);
        }

        public bool ensureLoaded()
        {
            // Returns false only when the value was not loaded and Find fails; an already loaded
            // value skips the lookup.
            if (!_vo.IsLoaded)
            {
                bool found = Find();
                if (!found)
                    return false;
            }

            TOtemplateTypeVO type = DramerexTypeSL<TOtemplateTypeVO>.Instance.GetItemById(_vo.Type.Id);

            // If the id is unknown to DramerexTypeSL, the existing Type object is kept.
            if (type != null)
            {
                _vo.Type = type;
            }

            return true;
        }

        public static bool IsModuleUsingWarehouses
        {
            get
            {
                if (_isModuleUsingWarehouses == null)
                {
                    TransferOrdersModuleSetting settings = new TransferOrdersModuleSetting();
                    ModuleSettingBO moduleSetting = new ModuleSettingBO(settings);
                    if (moduleSetting.FindByKey(settings.SettingsKey))
                    {
                        // Either flag in the found settings makes the answer true. If the settings
                        // are missing, or both flags are false, the item check below runs.
                        if (settings.ShowUseWarehousesCheckbox || settings.CheckUseWarehousesCheckbox)
                        {
                            _isModuleUsingWarehouses = true;
                        }
                    }

                    if (_isModuleUsingWarehouses == null)
                    {
                        TypeBO<TOitemTypeVO> types = new TypeBO<TOitemTypeVO>();
                        TOitemTypeVO presentType =
                            types.List().FirstOrDefault(t => t.TypeKey == "PRESENT");

                        // Without a PRESENT item type the answer is false; with one, it is true
                        // only if some item from TOitemBO.List has that type.
                        if (presentType == null)
                        {
                            _isModuleUsingWarehouses = false;
                        }
                        else
                        {
                            _isModuleUsingWarehouses = TOitemBO.List().Any(vo => vo.Type.Equals(presentType));
                        }
                    }
                }

                return _isModuleUsingWarehouses.Value;
            }
        }

        public static List<TOtemplateVO> GetListForUser(UserVO pUser)
        {
            List<TOtemplateVO> list = TOtemplateDO.Instance.GetListForUser(pUser);
            foreach (TOtemplateVO template in list)
            {
                // getItemById returns null for an unknown id, so such a template ends up with a
                // null FSM type.
                template.TOtemplateFSMType =
                    TOTemplateFSMTypeSL.Instance.getItemById(template.TOtemplateFSMType.Id);
            }

            return list;
        }
    }
}
