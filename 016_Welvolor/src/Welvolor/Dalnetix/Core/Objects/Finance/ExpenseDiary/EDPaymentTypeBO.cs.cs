/*
 * Payment type business object for the expense diary that extends TypeBO to list EDPaymentType
 * types and classifies a payment type as cash or as a money transfer. Cash covers the fixed
 * PT_CASH key plus any keys configured in the expense diary module setting. Those configured keys
 * are read once and then kept in a static field.
 */
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class EDPaymentTypeBO : TypeBO, IBusinessObject
{
    private static List<string> _PaymentTypesTakenAsCash;

    // EDPaymentType as VO
    private EDPaymentTypeVO _vo = new();

    public EDPaymentTypeBO()
        : base()
    {
    }

    public EDPaymentTypeBO(EDPaymentTypeVO pVO)
        : base()
    {
        _vo = pVO ?? new EDPaymentTypeVO();
    }

    public EDPaymentTypeVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    public static List<string> PaymentTypesTakenAsCash
    {
        get
        {
            // Loaded once per process: when the setting is missing, an empty list is cached, so
            // later calls do not query again and only PT_CASH counts as cash.
            if (_PaymentTypesTakenAsCash == null)
            {
                var moduleSetting = new ExpenseDiaryModuleSetting();
                var moduleSettingBO = new ModuleSettingBO(moduleSetting);

                if (moduleSettingBO.FindByKey(moduleSetting.SettingsKey))
                {
                    _PaymentTypesTakenAsCash = moduleSetting.PaymentTypesTakenAsCash;
                }
                else
                {
                    _PaymentTypesTakenAsCash = new List<string>();
                }
            }

            return _PaymentTypesTakenAsCash;
        }
    }

    public ArrayList getList()
    {
        return getList(TypeVO.TypeGroup.EDPaymentType);
    }

    public static bool IsMoneyTransfer(EDPaymentTypeVO _vo)
    {
        if (_vo == null)
        {
            return false;
        }

        return _vo.TypeKey.Equals("PT_MONEY_TRANSFER");
    }

    public static bool IsCash(EDPaymentTypeVO _vo)
    {
        if (_vo == null)
        {
            // A missing payment type counts as cash, the opposite of IsMoneyTransfer, which
            // returns false for null.
            return true;
        }

        return _vo.TypeKey.Equals("PT_CASH") || PaymentTypesTakenAsCash.Contains(_vo.TypeKey);
    }
}
