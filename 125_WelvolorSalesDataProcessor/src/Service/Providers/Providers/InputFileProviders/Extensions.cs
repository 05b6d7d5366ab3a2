/*
 * Provides the lazy pipeline stages that rows pass through: Trim, then CheckLine, then
 * ConvertToOutputFileRow, and SaveParsed writes the result. In CheckLine and
 * ConvertToOutputFileRow, a row that throws is recorded on the InputFileInfo with AppendError and
 * then left out, so one bad row does not stop the file. Each stage does its work, including
 * recording errors, only as the next stage enumerates it.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.InputFileProviders
{
   public static class Extensions
   {
       /// <summary>
       /// Trims each row in place and passes the same object on.
       /// </summary>
       public static IEnumerable<InputRow> Trim(this IEnumerable<InputRow> list)
       {
           foreach (var parsed in list)
           {
               parsed.Trim();
               yield return parsed;
           }
       }

        public static IEnumerable<InputRow> CheckLine(this IEnumerable<InputRow> list, InputFileInfo fileInfo)
        {
            foreach (var parsed in list)
            {
                try
                {
                    // The row is cast to the type that matches the file type. A row of the wrong
                    // type raises InvalidCastException, which is caught below like any check
                    // failure.
                    switch (fileInfo.ReportFile.FileType)
                    {
                        case TypeOfFile.Sales:
                            fileInfo.Converter.CheckLine(fileInfo, (SalesInputRow)parsed);
                            break;
                        case TypeOfFile.Stock:
                            fileInfo.Converter.CheckLine(fileInfo, (StockInputRow)parsed);
                            break;
                        case TypeOfFile.Discount:
                            fileInfo.Converter.CheckLine(fileInfo, (DiscountInputRow)parsed);
                            break;
                        default:
                            // Also thrown per row and caught below, so a file with an unsupported
                            // type gives one error for each row instead of failing as a whole.
                            throw new ArgumentOutOfRangeException();
                    }
                }
                catch (Exception ex)
                {
                    fileInfo.AppendError(ex, new[] { parsed });
                    continue;
                }

                yield return parsed;
            }
        }

       public static IEnumerable<ParsedData> ConvertToOutputFileRow(this IEnumerable<InputRow> list, InputFileInfo fileInfo)
       { 
           foreach (var parsed in list)
           {
               ParsedData parsedData;
               try
               {
                  parsedData = parsed.ConvertToOutputFileRow(fileInfo);
                  // A converted row that still carries a temporary institution or product marks
                  // the whole file as having missing master data, but it is still returned.
                  if (parsedData.TempInstitution != null || parsedData.TempProduct != null)
                  {
                      fileInfo.HasMissing = true;
                  }
               }
               catch (Exception ex)
               {
                    fileInfo.AppendError(ex, new[] { parsed });
                    continue;
               }

               yield return parsedData;
           }
       }

       /// <summary>
       /// The switch runs when SaveParsed is called, but the sequence is still lazy, so the earlier
       /// stages run while the chosen save method reads it.
       /// </summary>
       public static int SaveParsed(this IEnumerable<ParsedData> list, ReportFileDao reportFileDao, InputFileInfo fileInfo)
       {
           switch (fileInfo.ReportFile.FileType)
           {
            case TypeOfFile.Sales:
               // Cast throws during enumeration if any element is not a ParsedSales.
               return ReportFileDao.SaveParsedSales(list.Cast<ParsedSales>(), fileInfo);
            default:
              return reportFileDao.SaveParsedNHibernate(list, fileInfo);
           }
       }
   }
}
