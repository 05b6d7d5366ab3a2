using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

[Serializable]
[GeneratedCode("xsd", "2.0.50727.3038")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://cyrora.com/integration")]
[XmlRoot("SE_XML_Envelope", Namespace = "http://cyrora.com/integration", IsNullable = false)]
public class SE_XML_Envelope_type
{
  public numericJDE_Type SequenceNumber_EDBT { get; set; }

  public string ReceiverID_SNIDE { get; set; }

  public string SenderID_PNID { get; set; }

  public string TransactionType_EDST { get; set; }

  public string Version_EDFT { get; set; }

  public string Date_UPMJ { get; set; }

  public numericJDE_Type Time_TDAY { get; set; }

  public string TestIndicator_TPE { get; set; }

  [XmlElement("OrderHeader")]
  public OrderHeader_type[] OrderHeader { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "2.0.50727.3038")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://cyrora.com/integration")]
public class numericJDE_Type
{
  [XmlAttribute(DataType = "nonNegativeInteger")]
  public string DEC { get; set; }

  [XmlText]
  public long Value { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "2.0.50727.3038")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://cyrora.com/integration")]
public class OrderDetail_type
{
  public numericJDE_Type LineSequenceNumber_EDLN { get; set; }

  public string NationalCode_CITM { get; set; }

  public string ItemDescription_DSC1 { get; set; }

  public numericJDE_Type QuantityOrdered_UORG { get; set; }

  public string UnitOfMeasure_UOM { get; set; }

  public numericJDE_Type ReturnBasePrice_URAT { get; set; }

  public numericJDE_Type TradedDiscount_TRDC { get; set; }

  public string Voucher_date { get; set; }

  public string Voucher_number { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "2.0.50727.3038")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(Namespace = "http://cyrora.com/integration")]
public class OrderHeader_type
{
  public string OrderType_DCTO { get; set; }

  public string CRMOrderRef_VR01 { get; set; }

  public string ParentOrder_SERN_RORN { get; set; }

  public string CustomerPO_VR02 { get; set; }

  public numericJDE_Type SalesRep_CMC1 { get; set; }

  public string DeliveryInstruction1_DEL1 { get; set; }

  public string DeliveryInstruction2_DEL2 { get; set; }

  public string OrderDate_PEFJ { get; set; }

  public string ShipToTaxID_URRF_SHAN { get; set; }

  public string BillToTaxID_CNID_AN8 { get; set; }

  public string PaymentTerms_PTC { get; set; }

  public string TransportPriority_MOT { get; set; }

  public string ReasonCode_RCD { get; set; }

  public string CollectFlag_FRTH { get; set; }

  public numericJDE_Type NumberOfDetailLines_EDDL { get; set; }

  public string DistributorCode { get; set; }

  public string Tipo_de_pedido { get; set; }

  public string Nombre_ped_Diferido { get; set; }

  public string Fecha_de_entrega_limite { get; set; }

  public string Posibilidad_de_superar_las_cantidades { get; set; }

  public string Distintos_puntos_de_entrega { get; set; }

  public string NiF_del_Grupo { get; set; }

  public string Pharmacist_name { get; set; }

  [XmlElement("OrderDetail")]
  public OrderDetail_type[] OrderDetail { get; set; }
}
