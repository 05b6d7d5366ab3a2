/*
 * Maps expense-diary data from the TelsaVio and welvolor core value types into admin tool VOs:
 * periods, expense and income types with their details, descriptions and payment types, diaries,
 * entries, open balances, currencies with exchange rates, period-to-org-unit links and print
 * templates. The mappers copy fields and turn referenced objects into Ids, and several return null
 * for null input. Expense type details and descriptions call each other, so a detail carries its
 * descriptions and each description may carry its own nested detail. CreateExpenseDiaryVO also
 * calls UserDO, PersonDO, TypeDO, OrgUnitDO and JobBO to fill owner-related display fields.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class ExpenseDiaryFactory
    {
        /// <summary>
        /// DateStart and DateEnd are renamed to DateValidFrom and DateValidTo; the close and warn
        /// dates are copied as they are.
        /// </summary>
        public static EDPeriodVO CreateEDPeriodVO(PeriodVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            return new EDPeriodVO(proxyObject.Id)
            {
                Title = proxyObject.Title,
                DateValidFrom = proxyObject.DateStart,
                DateValidTo = proxyObject.DateEnd,
                DateClose = proxyObject.DateClose,
                DateWarn = proxyObject.DateWarn
            };
        }

        /// <summary>
        /// Type name, key and sort number are copied; a detail is built only when present and is
        /// tied to this type's Id, which is the proxy's Id.
        /// </summary>
        public static ExpenseTypeVO CreateExpenseTypeVO(EntryTypeVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            ExpenseTypeVO expenseTypeVO = new ExpenseTypeVO(proxyObject.Id);
            expenseTypeVO.Name = proxyObject.TypeName;
            expenseTypeVO.Key = proxyObject.TypeKey;
            expenseTypeVO.Sorder = proxyObject.SortNo;

            if (proxyObject.ExpenseTypeDetail != null)
            {
                expenseTypeVO.Detail = ExpenseDiaryFactory.CreateExpenseTypeDetailVO(proxyObject.ExpenseTypeDetail, expenseTypeVO.Id);
            }
            return expenseTypeVO;
        }

        /// <summary>
        /// Maps like CreateExpenseTypeVO but sets no detail.
        /// </summary>
        public static IncomeTypeVO CreateIncomeTypeVO(EntryTypeVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            return new IncomeTypeVO(proxyObject.Id)
            {
                Name = proxyObject.TypeName,
                Key = proxyObject.TypeKey,
                Sorder = proxyObject.SortNo
            };
        }

        /// <summary>
        /// pExpenseTypeId is written into the detail rather than read from the proxy, so the caller
        /// decides which type the detail belongs to. Descriptions and PaymentTypeAssignments are
        /// iterated directly and must be non-null; empty lists leave the VO collections as
        /// constructed.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.ExpenseTypeDetailVO CreateExpenseTypeDetailVO(TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseTypeDetailVO proxyObject, Guid pExpenseTypeId)
        {
            if (proxyObject == null)
            {
                return null;
            }
            Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.ExpenseTypeDetailVO expenseTypeDetailVO = new Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.ExpenseTypeDetailVO(proxyObject.Id);
            expenseTypeDetailVO.DefaultVAT = proxyObject.DefaultVAT;
            expenseTypeDetailVO.SapAccount = proxyObject.SapAccount;
            expenseTypeDetailVO.ExpenseTypeId = pExpenseTypeId;

            // Only the Id of the chosen description is kept; the full description list is mapped
            // separately below.
            if (proxyObject.Description != null)
            {
                expenseTypeDetailVO.DescriptionId = proxyObject.Description.Id;
            }
            // Each description may lead back into this method through its own Detail; the chain
            // stops wherever a Detail is null, because this method returns null for it.
            foreach (EntryDescriptionVO item in proxyObject.Descriptions)
            {
                expenseTypeDetailVO.Descriptions.Add(ExpenseDiaryFactory.CreateExpenseTypeDescriptionVO(item));
            }
            foreach (welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentTypeExpenseVO paymentTypeExpenseVO in proxyObject.PaymentTypeAssignments)
            {
                expenseTypeDetailVO.PaymentTypes.Add(ExpenseDiaryFactory.CreateExpenseTypePaymentTypeVO(paymentTypeExpenseVO));
            }
            return expenseTypeDetailVO;
        }

        /// <summary>
        /// EntryType is dereferenced without a check, so each description must reference its entry
        /// type; its Id becomes ExpenseTypeId.
        /// </summary>
        public static ExpenseTypeDescriptionVO CreateExpenseTypeDescriptionVO(EntryDescriptionVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            ExpenseTypeDescriptionVO expenseTypeDescriptionVO = new ExpenseTypeDescriptionVO(proxyObject.Id);
            expenseTypeDescriptionVO.ExpenseTypeId = proxyObject.EntryType.Id;
            expenseTypeDescriptionVO.Description = proxyObject.Description;
            expenseTypeDescriptionVO.Sorder = proxyObject.SortOrder;

            // Must run after ExpenseTypeId is set, since that value is handed to the nested detail
            // as its type Id.
            expenseTypeDescriptionVO.Detail = ExpenseDiaryFactory.CreateExpenseTypeDetailVO(proxyObject.Detail, expenseTypeDescriptionVO.ExpenseTypeId);

            return expenseTypeDescriptionVO;
        }

        /// <summary>
        /// ExpenseType and PaymentType are read without checks and must be non-null; only their Ids
        /// are kept, and UseInWeb and UseInWin are copied unchanged.
        /// </summary>
        public static ExpenseTypePaymentTypeVO CreateExpenseTypePaymentTypeVO(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.PaymentTypeExpenseVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            return new ExpenseTypePaymentTypeVO(proxyObject.Id)
            {
                ExpenseTypeId = proxyObject.ExpenseType.Id,
                PaymentTypeId = proxyObject.PaymentType.Id,
                Sorder = proxyObject.Sorder,
                UseInWeb = proxyObject.UseInWeb,
                UseInWin = proxyObject.UseInWin
            };
        }

        /// <summary>
        /// Unlike most mappers here, proxyObject has no null check. Besides copying totals, dates
        /// and payment numbers, this method calls UserDO, PersonDO, TypeDO, OrgUnitDO and JobBO, so
        /// building one VO involves several further lookups.
        /// </summary>
        public static ExpenseDiaryVO CreateExpenseDiaryVO(DiaryVO proxyObject)
        {
            ExpenseDiaryVO expenseDiaryVO = new ExpenseDiaryVO(proxyObject.Id);

            expenseDiaryVO.CloseBalanace = proxyObject.ClosingBalance;
            expenseDiaryVO.Currency = proxyObject.Currency;
            expenseDiaryVO.DateCompleted = proxyObject.DateCompleted;
            expenseDiaryVO.DateReviewed = proxyObject.DateReviewed;
            expenseDiaryVO.DateStart = proxyObject.DateStarted;
            expenseDiaryVO.PaymentNoCash = proxyObject.PaymentNoCash;
            expenseDiaryVO.PaymentNoVisa = proxyObject.PaymentNoVisa;

            if (proxyObject.Period != null)
            {
                expenseDiaryVO.PeriodId = proxyObject.Period.Id;
            }

            // Status and MoneyTransferStatus are stored as their ToString text.
            expenseDiaryVO.Status = proxyObject.Status.ToString();
            expenseDiaryVO.TotalExpenses = proxyObject.TotalExpense;
            expenseDiaryVO.TotalIncomes = proxyObject.TotalIncome;

            expenseDiaryVO.TransferDateRev = proxyObject.MoneyTransferDateReviewed;
            expenseDiaryVO.TransferStatus = proxyObject.MoneyTransferStatus.ToString();

            // The owner-derived fields OwnerId, PersonType and OrgUnitsDisplayName stay unset when
            // there is no owner.
            if (proxyObject.Owner != null)
            {
                expenseDiaryVO.OwnerId = proxyObject.Owner.Id;
                // A new UserVO carrying only the owner's Id is passed to UserDO.Instance.find, and
                // owner.Person is read from it afterwards, so the code depends on find filling
                // that object.
                UserVO owner = new UserVO(expenseDiaryVO.OwnerId);

                UserDO.Instance.find(owner);
                
                if (owner.Person != null)
                {
                    PersonDO.Instance.find(owner.Person);

                    // PersonType is the DisplayName of the person's type, looked up in the Users
                    // type group; Person.Type must be non-null at this point.
                    expenseDiaryVO.PersonType = TypeDO.Instance.find(owner.Person.Type.Id,TypeVO.TypeGroup.Users).DisplayName;

                    OrgUnitDO.Instance.getBUbyUser(owner.Id);
                    // Reset to empty so the loop below appends onto a known start.
                    expenseDiaryVO.OrgUnitsDisplayName = "";
                    foreach (OrgUnitVO item in OrgUnitDO.Instance.getBUbyUser(owner.Id))
                    {
                        expenseDiaryVO.OrgUnitsDisplayName += item.DisplayName + ", ";
                    }
                    // Names are joined with ", " and the trailing separator is cut off: units A
                    // and B give "A, B, " (length 6), and Remove(4) leaves "A, B". With no units,
                    // the length check keeps the empty string.
                    if(expenseDiaryVO.OrgUnitsDisplayName.Length > 0)
                        expenseDiaryVO.OrgUnitsDisplayName = expenseDiaryVO.OrgUnitsDisplayName.Remove(expenseDiaryVO.OrgUnitsDisplayName.Length - 2);
                }
            }

            if (proxyObject.WhoReviewed != null)
            {
                expenseDiaryVO.ReviewerUserId = proxyObject.WhoReviewed.Id;
            }
            if (proxyObject.MoneyTransferWhoReviewed != null)
            {
                expenseDiaryVO.TransferReviewerUserId = proxyObject.MoneyTransferWhoReviewed.Id;
            }

            // DateTime.MinValue is treated as no reopen date, and in that case ReopenedTo is left
            // untouched.
            if (proxyObject.ReopenedTo != DateTime.MinValue)
            {
                expenseDiaryVO.ReopenedTo = proxyObject.ReopenedTo;
            }

            // Runs whether or not an owner exists; without one, OwnerId is whatever the VO held
            // after construction.
            expenseDiaryVO.LastSynchronization = JobBO.Instance.GetLastSyncDateForUser(expenseDiaryVO.OwnerId);

            return expenseDiaryVO;
        }

        /// <summary>
        /// Copies amounts and currency and reduces Diary, Type and PaymentType to Ids when present;
        /// proxyObject itself must be non-null.
        /// </summary>
        public static EDEntryVO CreateEDEntryVO(EntryVO proxyObject)
        {
            EDEntryVO vo = new EDEntryVO(proxyObject.Id);
            vo.Amount = proxyObject.Amount;
            vo.AmountGross = proxyObject.AmountGross;
            vo.Currency = proxyObject.Currency;

            if (proxyObject.Diary != null)
            {
                vo.DiaryId = proxyObject.Diary.Id;
            }

            if (proxyObject.Type != null)
            {
                vo.EntryTypeId = proxyObject.Type.Id;
            }
            if (proxyObject.PaymentType != null)
            {
                vo.PaymentTypeId = proxyObject.PaymentType.Id;
            }
           
            vo.Status = proxyObject.Status.ToString();

            return vo;
        }

        /// <summary>
        /// Expects a non-null proxy; Diary is optional and becomes DiaryId.
        /// </summary>
        public static Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.OpenBalanceVO CreateOpenBalanceVO(TelsaVio.Core.Values.Finance.ExpenseDiary.OpenBalanceVO proxyObject)
        {
            Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.OpenBalanceVO vo = new Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary.OpenBalanceVO(proxyObject.Id);

            vo.Balance = proxyObject.Balance;
            vo.Currency = proxyObject.Currency;
            if (proxyObject.Diary != null)
            {
                vo.DiaryId = proxyObject.Diary.Id;
            }
            return vo;
        }

        /// <summary>
        /// Each entry of ExchangeRatesList is mapped and appended to Rates in list order; the list
        /// must be non-null.
        /// </summary>
        public static CurrencyVO CreateCurrencyVO(TelsaVio.Core.Values.Finance.CurrencyVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            CurrencyVO currencyVO = new CurrencyVO(proxyObject.Id);
            currencyVO.Code = proxyObject.Code;
            currencyVO.Abbreviation = proxyObject.Abbreviation;
            currencyVO.Name = proxyObject.Name;
            currencyVO.DisplayName = proxyObject.DisplayName;
            currencyVO.PrimaryFrom = proxyObject.PrimaryFrom;
            currencyVO.PrimaryTo = proxyObject.PrimaryTo;
            currencyVO.SecondaryFrom = proxyObject.SecondaryFrom;
            currencyVO.SecondaryTo = proxyObject.SecondaryTo;
            foreach (TelsaVio.Core.Values.Finance.ExchangeRateVO item in proxyObject.ExchangeRatesList)
            {
                ExchangeRateVO exchangeRateVO = CreateExchangeRate(item);
                currencyVO.Rates.Add(exchangeRateVO);
            }
            return currencyVO;
        }

        /// <summary>
        /// The source and destination currency codes become CurrencyFrom and CurrencyTo, and Rate
        /// is unwrapped through .Value.
        /// </summary>
        public static ExchangeRateVO CreateExchangeRate(TelsaVio.Core.Values.Finance.ExchangeRateVO exchangeRate)
        {
            return new ExchangeRateVO(exchangeRate.Id)
            {
                CurrencyFrom = exchangeRate.SourceCurrencyCode,
                CurrencyTo = exchangeRate.DestinationCurrencyCode,
                Rate = exchangeRate.Rate.Value,
                ValidFrom = exchangeRate.ValidFrom,
                ValidTo = exchangeRate.ValidTo
            };
        }
        /// <summary>
        /// Id is assigned after construction because this VO uses a parameterless constructor; the
        /// period and the org unit are mapped as full objects, each through its own factory method.
        /// </summary>
        public static EDPeriodOrgUnitVO CreateEDPeriodOrgUnitVO(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPeriodOrgUnitVO proxyObject)
        {
            EDPeriodOrgUnitVO result = new EDPeriodOrgUnitVO();
            result.Id = proxyObject.Id;
            result.EDPeriod = ExpenseDiaryFactory.CreateEDPeriodVO(proxyObject.EDPeriod);
            result.OrgUnit = OrgUnitFactory.CreateOrgUnitVO(proxyObject.OrgUnit);

            return result;
        }

        /// <summary>
        /// EntryType and PrintTemplate each become a nullable Id, and a missing reference leaves
        /// that Id unset.
        /// </summary>
        public static EdPrintTemplateVO CreateExpenseDiaryPrintTemplate(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPrintTemplateVO proxyObject)
        {
            if (proxyObject == null)
            {
                return null;
            }
            EdPrintTemplateVO edPrintTemplateVO = new EdPrintTemplateVO(proxyObject.Id);
            if (proxyObject.EntryType != null)
            {
                edPrintTemplateVO.ExpenseTypeId = new Guid?(proxyObject.EntryType.Id);
            }
            if (proxyObject.PrintTemplate != null)
            {
                edPrintTemplateVO.PrintTemplateId = new Guid?(proxyObject.PrintTemplate.Id);
            }
            return edPrintTemplateVO;
        }
    }
}
