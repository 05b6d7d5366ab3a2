/*
 * Groups the struct-only data shapes for one screen: question answers, a transfer order with its
 * product lines, distributor and template lookup lists, and an institution name.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS1591

namespace welvolor.dalnetix.Client.Win.App.Forms.Activity;

public struct ClmDataDemo
{
    public struct QuestionAnswer
    {
        public string Key { get; set; }

        public object Value { get; set; }

        public string ValueDataType { get; set; }
    }

    public struct Order
    {
        public List<ProductInfo> Products { get; set; }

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

        public int Amount { get; set; }

        public string ProductName { get; set; }

        public decimal Discount { get; set; }

        public decimal DefaultDiscount { get; set; }

        public decimal MaximalDiscount { get; set; }

        public int FreePieces { get; set; }

        public decimal Price { get; set; }
    }

    public List<QuestionAnswer> QuestionsAnswers { get; set; }

    /// <summary>
    /// Order is a struct, so this getter returns a copy; assigning a member such as
    /// TransferOrder.PharmacistName directly does not compile, and changing a local copy does
    /// nothing until the whole Order is assigned back. The List members are still shared
    /// references.
    /// </summary>
    public Order TransferOrder { get; set; }

    public List<ListItem> Distributors { get; set; }

    public List<ListItem> TransferOrderTepmlates { get; set; }

    public string InstitutionName { get; set; }
}
