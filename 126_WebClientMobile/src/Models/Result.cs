/*
 * Generic operation result: a status, an optional id and name/value data pairs.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models
{
    public class ResultModel
    {
        /// <summary>
        /// Leaves Status at the enum's default value and Data null.
        /// </summary>
        public ResultModel() { }
        public ResultModel(ResultStatus status) 
        {
            Status = status;
        }
        public ResultStatus Status { get; set; }
        public Guid? Id { get; set; }
        public IList<DataItem> Data { get; set; }
    }
    public class DataItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
