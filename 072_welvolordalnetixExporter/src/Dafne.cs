/*
 * Writes transfer-order instances to a semicolon-separated file and reads the same layout back,
 * where each order is an "H" header row followed by its "D" detail rows. Export loads each order's
 * product values, writes its rows and collects the orders that throw. Failed orders then move to
 * the failed state and the rest to the exported state, with state keys taken from the module
 * settings. Import builds one business object per header, attaches the following detail rows to it
 * and saves each one. Module settings and the user list are loaded lazily into static fields and
 * shared by every instance for the life of the process.
 */
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace welvolor.dalnetix.Exporter
{
    public class Dafne : IExport<TOtemplateInstanceVO>,IImport<TOtemplateInstanceBO>{
        /// <summary>
        /// Loaded on the first read of MS and never reloaded, so settings changed afterwards are
        /// not seen by this class.
        /// </summary>
        private static TransferOrdersModuleSetting _ms;
        /// <summary>
        /// Filled on the first read of Users and kept, so users added later cannot be matched by a
        /// header's personal number.
        /// </summary>
        private static List<UserVO> _users;
        static TransferOrdersModuleSetting MS
        {
            get { return _ms ?? (_ms = ModuleSettingBO.Load<TransferOrdersModuleSetting>()); }
        }

        static List<UserVO> Users
        {
            get { return _users ?? (_users = UserBO.listAll()); }
        }

        /// <summary>
        /// Export recreates this list on each call, and the out parameter refers to the same list,
        /// so orders added during the loop are visible to the caller.
        /// </summary>
        List<TOtemplateInstanceVO> FailedOrders { get; set; }


        public string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, out IEnumerable<TOtemplateInstanceVO> failedObjects, bool test = false)
        {
            FailedOrders = new List<TOtemplateInstanceVO>();
            failedObjects = FailedOrders;
            var stateFrom = MS.ExportItemsJDEShiftFrom;
            var stateTo = MS.ExportItemsJDEShiftTo;
            var stateFailed = MS.ExportItemsJDEShiftFailed;

            // The check runs before any file is opened, so a missing setting leaves every order's
            // state unchanged.
            if (string.IsNullOrEmpty(stateFrom) || string.IsNullOrEmpty(stateTo))
            {
                throw new ArgumentNullException("Exporting states are not initialized.");
            }

            var filename = CommonXlsServices.GetFilename("csv");
            // The try block has not been entered here, so the finally does not run and no order
            // changes state.
            if (filename == null)
            {
                return null;
            }

            try
            {
                // The second argument false overwrites any existing file instead of appending to
                // it.
                using (var sw = new StreamWriter(filename, false))
                {
                    foreach (var og in objectsToExport)
                    {
                        try
                        {
                            var i = new TOtemplateInstanceBO(og);
                            i.EnsureLoaded(true, true, true);
                            // Replaces the loaded product values with those valid on the order's
                            // own date, and those are the rows written below.
                            i.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(og, og.Date);

                            // The header must come before the order's detail rows, because Import
                            // attaches each D row to the last H row it read.
                            ExportHeader(sw, og);
                            foreach (var tOvalueVo in i.TOvaluesProducts)
                            {
                                ExportRow(sw, tOvalueVo);
                            }
                        }
                        catch
                        {
                            // Any exception marks only this order as failed, including an unknown
                            // payment term thrown by ExportHeader, and the loop goes on with the
                            // next order.
                            FailedOrders.Add(og);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // This runs even when the writer itself throws, so orders that failed before the
                // error still reach the failed state before the exception reaches the caller.
                SetNextOrderState(FailedOrders, stateFailed, CommonXlsServices.GetDataOwner());
            }

            // Orders whose header or rows threw are left out, so only orders written in full move
            // to the exported state. When the file itself could not be written, the error is
            // passed on to the caller and no order reaches the exported state.
            SetNextOrderState(objectsToExport.Except(FailedOrders ?? Enumerable.Empty<TOtemplateInstanceVO>()), stateTo, CommonXlsServices.GetDataOwner());

            return filename;
        }

        private static void SetNextOrderState(IEnumerable<TOtemplateInstanceVO> orders, string nextShift, UserVO changeUser, int? seqNo = null)
        {
            // The state is resolved once, before the loop, so an unknown key throws before any
            // order is changed.
            var s = welvolor.dalnetix.Core.Objects.StaticLists.TOtemplateInstanceStateTypeSL.Instance.getItemByKey(nextShift);
            if (s == null)
            {
                throw new NullReferenceException("State can not be null.");
            }

            // A null sequence is treated as empty, and the calls in Export never pass seqNo.
            foreach (var t0InstanceVo in orders ?? Enumerable.Empty<TOtemplateInstanceVO>())
            {
                var to = new TOtemplateInstanceBO(t0InstanceVo);
                if (seqNo.HasValue)
                {
                    to.Values.SequenceNumber = seqNo.Value;
                }
                to.ChangeState(s, changeUser);
            }
        }

        private static void ExportRow(TextWriter sw, TOValueVO value)
        {
            // The written quantity is Value plus FreePieces, and rows whose sum is zero are left
            // out, e.g. Value 5 and FreePieces 2 give 7, while 0 and 0 write nothing.
            if (value.Value+value.FreePieces == 0)
            {
                return;
            }
            // For order A1, product 123, quantity 7 and discount 10 this writes
            // "D;A1;123;7;10;0;;", with a constant 0 and two trailing empty fields.
            sw.WriteLine("D;{0};{1};{2};{3};{4};;", value.TOtemplateInstance.TONumber, value.Product.SUKL, value.Value+value.FreePieces,value.DiscountNonLeg,0);
        }

        private static void ExportHeader(TextWriter sw, TOtemplateInstanceVO instance)
        {
            // The default pair has a null Key, so a missing term takes the throw below, and
            // SingleOrDefault also throws when two entries share the key.
            KeyValuePair<string, string> pt = MS.JDEPaymentTermsType.SingleOrDefault(q => q.Key == instance.PaymentDueDate);

            if (pt.Key == null)
            {
                throw new ArgumentOutOfRangeException(string.Format("Unknown PaymentDueDate '{0}'", instance.PaymentDueDate));
            }

            var u = new UserBO(instance.Owner);
            u.LoadDetails();

            // Writes H plus seven fields, the eight that Import requires, and an order dated
            // before today gets today's date. The note's semicolons, commas and newlines become
            // spaces so it cannot split the row, and the personal number is empty when Details is
            // null.
            sw.WriteLine("H;{0};{1};{2};{3:yyyyMMdd};{4};{5};{6}", instance.TONumber, instance.BillToInstitution.IdNo2, instance.Institution.IdNo2,(instance.Date.Date<DateTime.Today?DateTime.Today:instance.Date), instance.Note != null ? instance.Note.Replace(';', ' ').Replace(',', ' ').Replace(Environment.NewLine, " ") : "", pt.Value,(instance.Owner.Details!=null ? instance.Owner.Details.PersonalNo : ""));
        }

        public List<TOtemplateInstanceBO> Import(string filename, bool saveToDatabase = false)
        {
            var r = new List<TOtemplateInstanceBO>();
            TOtemplateInstanceBO current = null;
            using (var sr = new StreamReader(filename))
            {
                while (!sr.EndOfStream)
                {
                    var l = sr.ReadLine();
                    if (string.IsNullOrEmpty(l))
                    {
                        continue;
                    }
                    var values = l.Split(';');
                    // A line whose first field is neither H nor D aborts the whole import, and the
                    // lines before it are not saved.
                    switch (values[0])
                    {
                        case "H":
                            if (current!=null)
                            {
                                r.Add(current);
                            }
                            current = new TOtemplateInstanceBO();
                            // The exception leaves the loop, and because saving only begins after
                            // the whole file is parsed, one bad line means nothing is saved.
                            if (values.Length!=8)
                            {
                                throw new ArgumentOutOfRangeException("row", l, "Header row must contain 8 fields");
                            }
                            
                            if (!ParseHeaderRow(values, current))
                            {
                                current = null;
                            }
                            break;

                        case "D":
                            if (current==null)
                            {
                                // Detail rows that come before any header are skipped.
                                continue;
                            }
                            if (!ParseDetailRow(values, current))
                            {
                                current = null;
                            }
                            break;

                        default:
                            throw new ArgumentOutOfRangeException("rowType", values[0], "Unknown row type");
                    }
                }
            }
            if (current != null)
            {
                // The last order has no following H row to push it into the list, so it is added
                // here.
                r.Add(current);
            }
            var warning = default(IEnumerable<string>);
            foreach (var b in r)
            {
                // Every parsed order is saved under a fixed login name, and warning is overwritten
                // each time, so only the last order's warnings remain.
                b.SaveWithItems(false, null, new UserVO{LoginName = "dafne-import"},out warning);
            }
            return r;
        }

        private static bool ParseDetailRow(string[] values, TOtemplateInstanceBO current)
        {
            // A D row must carry the TONumber of the header above it; otherwise the whole import
            // stops.
            if (values[1]!=current.Values.TONumber)
            {
                throw new InvalidDataException(string.Format("Detail row is for order: {0}, expected: {1}", values[1], current.Values.TONumber));
            }
            int suk;
            if (!int.TryParse(values[2],out suk))
            {
                throw new ArgumentOutOfRangeException("JDEproductCode",values[2], "Product code must be a number");
            }
            // The code is parsed to int and then back to text, so leading zeros are dropped, e.g.
            // "0123" is compared as "123". Single throws unless exactly one product matches.
            var p = TelsaVio.Core.Objects.StaticLists.ProductSL.Instance.List.Single(pr => pr.SUKL == suk.ToString());

            //qty
            int q;
            if (!int.TryParse(values[3], out q))
            {
                throw new ArgumentOutOfRangeException("quantity", values[3], "Can't parse the quantity");
            }

            // The file holds one combined quantity, so all of it goes into Value and none into
            // FreePieces.
            var value = new TOValueVO
                        {
                            Product = p,
                            Value = q,
                            TOtemplateInstance = current.Values
                        };
            current.TOvaluesProducts.Add(value);
            if (!string.IsNullOrEmpty(values[4]))
            {
                decimal d;
                // An empty field leaves the discount unset, decimal.TryParse uses the current
                // culture, and the range check accepts 0 and 100.
                if (!decimal.TryParse(values[4], out d))
                {
                    throw new ArgumentOutOfRangeException("discount1", values[4], "Discount must be a number");
                }
                if (d < 0 || d > 100)
                {
                    throw new ArgumentOutOfRangeException("discount1", d, "Discount must be in range 0 - 100");
                }
                value.DiscountNonLeg = d;
            }
            return true;
        }

        private static bool ParseHeaderRow(string[] values, TOtemplateInstanceBO instance)
        {
            instance.Values.TONumber = values[1];
            // Fields 2 and 3 hold the institution codes that Export writes from BillToInstitution
            // and Institution, and each must load or the import stops.
            var soldto = new TelsaVio.Core.Objects.InstitutionBO(new InstitutionVO(values[2]));

            if (!soldto.ensureLoaded())
            {
                throw new ArgumentOutOfRangeException("SoldTo", values[2], "Sold to JDE code was not found");
            }

            var shipto = new TelsaVio.Core.Objects.InstitutionBO(new InstitutionVO(values[3]));

            if (!shipto.ensureLoaded())
            {
                throw new ArgumentOutOfRangeException("ShipTo", values[3], "Ship to JDE code was not found");
            }

            DateTime d;
            try
            {
                // Only an exact eight-digit yyyyMMdd date is accepted, e.g. "20240131".
                d = DateTime.ParseExact(values[4], "yyyyMMdd", null);
            }
            catch
            {
                throw new ArgumentOutOfRangeException("date", values[4], "Unknown date format");
            }

            instance.Values.Date = d;
            instance.Values.Note = values[5];

            if (!string.IsNullOrEmpty(values[6]))
            {
                // This reverses the export lookup by finding the term key from its written value,
                // and Single throws when no entry, or more than one, has that value.
                instance.Values.PaymentDueDate = MS.JDEPaymentTermsType.Single(q => q.Value == values[6]).Key;
            }

            if (!string.IsNullOrEmpty(values[7]))
            {
                // The owner is matched by personal number in the cached user list, and the first
                // match is used.
                var u = Users.Where(d => d.Details.PersonalNo == values[7]).FirstOrDefault();
                if (u==null)
                {
                    throw new ArgumentOutOfRangeException("user", values[7], "Unknown user code");
                }
                instance.Values.Owner = u;
            }
            return true;
        }
    }
}
