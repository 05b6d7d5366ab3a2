using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Documents;

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity.CLM.Actions.ActTR
{
    /// <summary>
    /// Represents the data structure used for communication between the CLM and the application.
    /// </summary>
    /// <remarks>The <c>ClmData</c> struct contains collections and objects that define questions, answers,
    /// transfer order details, and related metadata. It is used to serialize and deserialize data exchanged with the CLM.</remarks>
    public struct ClmData
    {
        /// <summary>
        /// Only answered questions are sent to the page; on the way back, entries with an empty key
        /// or a null value are skipped.
        /// </summary>
        public List<QuestionAnswer> QuestionsAnswers { get; set; }
        public Order TransferOrder { get; set; }
        public List<ListItem> Distributors { get; set; }
        public List<ListItem> TransferOrderTepmlates { get; set; }  
        public string InstitutionName { get; set; }

        public struct QuestionAnswer
        {
            public string Key { get; set; }
            /// <summary>
            /// A string for list, text and whole-number questions, a list of selected texts for
            /// multi-selection; after JSON reading this becomes a JToken.
            /// </summary>
            public object Value { get; set; }
            public string ValueDataType { get; set; }
            public string QuestionType { get; set; }
        }

        public struct Order
        {
            public List<ProductInfo> Products { get; set; }
            /// <summary>
            /// Guid.Empty in either id means no order is created.
            /// </summary>
            public Guid DistributorId { get; set; }
            public Guid TransferOrderTemplateId { get; set; }
            public string PharmacistName { get; set; }  
        }

        public struct ListItem
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
        }

        public struct ProductInfo
        {
            public Guid ProductId { get; set; }
            public Guid TOItemId { get; set; }
            /// <summary>
            /// When every product has zero here, nothing is saved.
            /// </summary>
            public int Amount { get; set; }
            public string ProductName { get; set; }
            /// <summary>
            /// Clamped on save to the range from 0 to the item's maximal discount, when that
            /// maximum is set.
            /// </summary>
            public decimal Discount { get; set; }
            public decimal DefaultDiscount { get; set; }
            public decimal MaximalDiscount { get; set; }
            public int FreePieces { get; set; }
            public decimal Price { get; set; }
        }
    }
}
