using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public partial class TOdetailCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        #region " Windows Form Designer generated code "
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand band1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("TOValueHistoricalSalesVO", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Date");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FreePieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Product");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DateString");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsSummary");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalDiscount");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand band2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("ToValuesInGroups", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Header");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Products");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Presents");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Discounts");
            Infragistics.Win.UltraWinGrid.UltraGridBand band3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Products", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SUKL");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Package");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Price");
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnPieces");
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces");
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalPieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Discount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FidelDiscount");
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FreePieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalNetProfit", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Descending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AvailablePcsInWH");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn28 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SubSum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn29 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ToValue");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn30 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Flag");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn31 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AveragePrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn32 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastButOnePrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn33 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CashDiscount");
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn34 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn35 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscountFromDefault");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn36 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StoredDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn37 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductTypeKey");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn38 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SelectedRatio");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn39 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CostPrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn40 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Profit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn41 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HistoricalPrices");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn42 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnPrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn43 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces2");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn44 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces3");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn45 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces4");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn46 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LeftInVirtualWarehouse");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn47 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Stocks");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn48 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscount2");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn49 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsProposed");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn50 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsProductMix");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn51 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsZeroSale");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn52 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryStateName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn53 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryCompleteness");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn54 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Voucher");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn55 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("VoucherDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn56 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PiecesPerPkg");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn161 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FacturalSum", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn162 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnSubSum", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn163 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AveragePriceBrutto", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn164 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FreePiecesFromReturn", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn165 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastButOnePriceBrutto", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn166 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Cost", 5);
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand band4 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Presents", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn180 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SUKL");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn181 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn182 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Package");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn183 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Price");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn184 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnPieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn185 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces");
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn186 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalPieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn187 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Discount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn188 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FidelDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn189 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FreePieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn190 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn191 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalNetProfit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn192 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AvailablePcsInWH");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn193 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SubSum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn194 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ToValue");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn195 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Flag");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn196 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AveragePrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn197 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastButOnePrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn198 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CashDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn199 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn200 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscountFromDefault");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn201 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StoredDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn202 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductTypeKey");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn203 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SelectedRatio");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn204 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CostPrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn205 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Profit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn206 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HistoricalPrices");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn207 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnPrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn208 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces2");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn209 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces3");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn210 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces4");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn211 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LeftInVirtualWarehouse");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn212 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Stocks");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn213 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscount2");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn214 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsProposed");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn215 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsProductMix");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn216 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsZeroSale");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn217 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryStateName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn218 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryCompleteness");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn219 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Voucher");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn220 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("VoucherDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn221 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PiecesPerPkg");
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand band5 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Discounts", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn222 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SUKL");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn223 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn224 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Package");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn225 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Price");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn226 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnPieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn227 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces");
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn228 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalPieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn229 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Discount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn230 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FidelDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn231 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("FreePieces");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn232 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn233 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TotalNetProfit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn234 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AvailablePcsInWH");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn235 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SubSum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn236 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ToValue");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn237 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Flag");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn238 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AveragePrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn239 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastButOnePrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn240 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CashDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn241 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn242 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscountFromDefault");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn243 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StoredDiscount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn244 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ProductTypeKey");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn245 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SelectedRatio");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn246 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CostPrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn247 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Profit");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn248 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HistoricalPrices");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn249 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ReturnPrice");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn250 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces2");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn251 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces3");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn252 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pieces4");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn253 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LeftInVirtualWarehouse");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn254 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Stocks");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn255 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaximalDiscount2");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn256 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsProposed");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn257 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsProductMix");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn258 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IsZeroSale");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn259 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryStateName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn260 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DeliveryCompleteness");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn261 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Voucher");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn262 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("VoucherDate");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn263 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("PiecesPerPkg");
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tlb_Data");
            this.panInstitutionDetail = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.institutionViewCTRL1 = new TelsaVio.Client.Win.App.Controls.InstitutionViewCTRL();
            this.persInstQuickSelectorCTRL2 = new welvolor.dalnetix.Client.Win.App.Controls.PersInstQuickSelectorCTRL();
            this.grdRatings = new welvolor.dalnetix.Client.Win.App.Controls.RatingsGridCTRL();
            this.panTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.splitTop = new System.Windows.Forms.SplitContainer();
            this.panLeft = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.asociatedTOListCTRL1 = new Dalnetix.WinClient.Controls.TransferOrder.AsociatedTOListCTRL();
            this.tlpEditors = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.lblPriority = new Infragistics.Win.Misc.UltraLabel();
            this.lblPromoPackage = new Infragistics.Win.Misc.UltraLabel();
            this.cmbPromoPackage = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblDistributorCode = new Infragistics.Win.Misc.UltraLabel();
            this.lblTOExternalID = new Infragistics.Win.Misc.UltraLabel();
            this.lblBillToAddress = new Infragistics.Win.Misc.UltraLabel();
            this.lblProfileValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblParentTO = new Infragistics.Win.Misc.UltraLabel();
            this.lblSelectTemplate = new Infragistics.Win.Misc.UltraLabel();
            this.cmbTemplate = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.dteDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblSelectDate = new Infragistics.Win.Misc.UltraLabel();
            this.chkUseWarehouse = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.teNote = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblNote = new Infragistics.Win.Misc.UltraLabel();
            this.lblSelectWarehouse = new Infragistics.Win.Misc.UltraLabel();
            this.cmbWarehouse = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSelectDistributor = new Infragistics.Win.Misc.UltraLabel();
            this.cmbDistributor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblProfile = new Infragistics.Win.Misc.UltraLabel();
            this.lblCollect = new Infragistics.Win.Misc.UltraLabel();
            this.lblMotivation = new Infragistics.Win.Misc.UltraLabel();
            this.lblIncident = new Infragistics.Win.Misc.UltraLabel();
            this.chkCollect = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbMotivation = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cmbIncident = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cmbParentTO = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblPaymentType = new Infragistics.Win.Misc.UltraLabel();
            this.cmbPaymentType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cmbPayDay = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblPayDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblShippingDate = new Infragistics.Win.Misc.UltraLabel();
            this.dteShipping = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.cmbBillToAddress = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.teExternalID = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmbSecondDistributor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSecondDistributor = new Infragistics.Win.Misc.UltraLabel();
            this.lblSecondDistributorCode = new Infragistics.Win.Misc.UltraLabel();
            this.cmbDistributorsEmail = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblDistributorEmail = new Infragistics.Win.Misc.UltraLabel();
            this.lblPharmacist = new Infragistics.Win.Misc.UltraLabel();
            this.cmbPharmacist = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.teSecondDistrCode = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.teDistributorCode = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblGlobalDiscount = new Infragistics.Win.Misc.UltraLabel();
            this.lblNote2 = new Infragistics.Win.Misc.UltraLabel();
            this.panGlobalDiscount = new System.Windows.Forms.Panel();
            this.trackGlobalDiscount = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            this.numGlobalDiscountValue = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.teNote2 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDistributorOC = new Infragistics.Win.Misc.UltraLabel();
            this.lblDistributorOCValue = new Infragistics.Win.Misc.UltraLabel();
            this.cmbPriority = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblStockInfoDateValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblStockInfoDate = new Infragistics.Win.Misc.UltraLabel();
            this.chkDeffered = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblDeffered = new Infragistics.Win.Misc.UltraLabel();
            this.chkNegativePlatform = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblNegativePlatform = new Infragistics.Win.Misc.UltraLabel();
            this.tlpSummaries = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.lblSum10 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum11 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum12 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum9 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum8 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum7 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum5 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum3 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum4 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum6 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum13 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum14 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum15 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSum16 = new Infragistics.Win.Misc.UltraLabel();
            this.grdLastNTOs = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.calcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager(this.components);
            this.tOValueHistoricalSalesVOBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panHeaderBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panSplitter = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblTemplateHeader = new Infragistics.Win.Misc.UltraLabel();
            this.lblTONumber = new Infragistics.Win.Misc.UltraLabel();
            this.lblStateValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblTOState = new Infragistics.Win.Misc.UltraLabel();
            this.lblToNum = new Infragistics.Win.Misc.UltraLabel();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panBody_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grdMain = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.bsTOvalueForGrid = new System.Windows.Forms.BindingSource(this.components);
            this._panBody_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._panBody_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panBody_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panBody_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.persInstQuickSelectorCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.PersInstQuickSelectorCTRL();
            this.ultraSplitter1 = new Infragistics.Win.Misc.UltraButton();
            this.lblTOChannelType = new Infragistics.Win.Misc.UltraLabel();
            this.cmbChannelType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblPlatformType = new Infragistics.Win.Misc.UltraLabel();
            this.cmbPlatformType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSequenceLength = new Infragistics.Win.Misc.UltraLabel();
            this.lblSequenceLengthValue = new Infragistics.Win.Misc.UltraLabel();
            this.cmbSequenceLength = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.panInstitutionDetail.SuspendLayout();
            this.panTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTop)).BeginInit();
            this.splitTop.Panel1.SuspendLayout();
            this.splitTop.Panel2.SuspendLayout();
            this.splitTop.SuspendLayout();
            this.panLeft.SuspendLayout();
            this.tlpEditors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPromoPackage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseWarehouse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWarehouse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDistributor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCollect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMotivation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIncident)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbParentTO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPaymentType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPayDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteShipping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBillToAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teExternalID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSecondDistributor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDistributorsEmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPharmacist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSecondDistrCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDistributorCode)).BeginInit();
            this.panGlobalDiscount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackGlobalDiscount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGlobalDiscountValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teNote2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPriority)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeffered)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNegativePlatform)).BeginInit();
            this.tlpSummaries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdLastNTOs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tOValueHistoricalSalesVOBindingSource)).BeginInit();
            this.panHeaderBody.SuspendLayout();
            this.panHeader.SuspendLayout();
            this.panBody.SuspendLayout();
            this.panBody_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTOvalueForGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbChannelType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPlatformType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSequenceLength)).BeginInit();
            this.SuspendLayout();
            // 
            // panInstitutionDetail
            // 
            this.panInstitutionDetail.BackColor = System.Drawing.Color.Transparent;
            this.panInstitutionDetail.Controls.Add(this.institutionViewCTRL1);
            this.panInstitutionDetail.Controls.Add(this.persInstQuickSelectorCTRL2);
            this.panInstitutionDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInstitutionDetail.Location = new System.Drawing.Point(0, 0);
            this.panInstitutionDetail.Name = "panInstitutionDetail";
            this.panInstitutionDetail.Size = new System.Drawing.Size(473, 250);
            this.panInstitutionDetail.TabIndex = 15;
            // 
            // institutionViewCTRL1
            // 
            this.institutionViewCTRL1.AutoScroll = true;
            this.institutionViewCTRL1.DisplayChangeButton = false;
            this.institutionViewCTRL1.DisplayDIC = false;
            this.institutionViewCTRL1.DisplayIBAN = false;
            this.institutionViewCTRL1.DisplayICO = false;
            this.institutionViewCTRL1.DisplayIDNO2 = false;
            this.institutionViewCTRL1.DisplayRemoveButton = false;
            this.institutionViewCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.institutionViewCTRL1.IGStyleSetName = "";
            this.institutionViewCTRL1.Institution = null;
            this.institutionViewCTRL1.Location = new System.Drawing.Point(0, 24);
            this.institutionViewCTRL1.Name = "institutionViewCTRL1";
            this.institutionViewCTRL1.Size = new System.Drawing.Size(473, 226);
            this.institutionViewCTRL1.TabIndex = 0;
            // 
            // persInstQuickSelectorCTRL2
            // 
            this.persInstQuickSelectorCTRL2.Dock = System.Windows.Forms.DockStyle.Top;
            this.persInstQuickSelectorCTRL2.FilterOnlyInTG = false;
            this.persInstQuickSelectorCTRL2.IGStyleSetName = "";
            this.persInstQuickSelectorCTRL2.InstitutionButtonVisible = true;
            this.persInstQuickSelectorCTRL2.Location = new System.Drawing.Point(0, 0);
            this.persInstQuickSelectorCTRL2.Name = "persInstQuickSelectorCTRL2";
            this.persInstQuickSelectorCTRL2.PersonButtonVisible = false;
            this.persInstQuickSelectorCTRL2.SearchAlsoInactive = false;
            this.persInstQuickSelectorCTRL2.SelectedItem = null;
            this.persInstQuickSelectorCTRL2.SelectorType = welvolor.dalnetix.Client.Win.App.Controls.PersInstQuickSelectorCTRL.QuickSelectorType.Institution;
            this.persInstQuickSelectorCTRL2.Size = new System.Drawing.Size(473, 24);
            this.persInstQuickSelectorCTRL2.TabIndex = 20;
            this.persInstQuickSelectorCTRL2.ItemSelected += new System.EventHandler<welvolor.dalnetix.Client.Win.App.Controls.PersInstQuickSelectorCTRL.ItemSelectedEventArgs>(this.persInstQuickSelectorCTRL1_ItemSelected);
            // 
            // grdRatings
            // 
            this.grdRatings.Dock = System.Windows.Forms.DockStyle.Right;
            this.grdRatings.Location = new System.Drawing.Point(0, 0);
            this.grdRatings.Margin = new System.Windows.Forms.Padding(3, 1, 3, 50);
            this.grdRatings.Name = "grdRatings";
            this.grdRatings.Size = new System.Drawing.Size(200, 224);
            this.grdRatings.TabIndex = 1;
            this.grdRatings.Text = "Ratings";
            // 
            // panTop
            // 
            this.panTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panTop.Controls.Add(this.splitTop);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTop.Location = new System.Drawing.Point(0, 22);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(950, 250);
            this.panTop.TabIndex = 0;
            // 
            // splitTop
            // 
            this.splitTop.AutoSize = false;
            this.splitTop.BackColor = System.Drawing.Color.Transparent;
            this.splitTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitTop.Location = new System.Drawing.Point(0, 0);
            this.splitTop.Margin = new System.Windows.Forms.Padding(3);
            this.splitTop.Name = "splitTop";
            // 
            // splitTop.Panel1
            // 
            this.splitTop.Panel1.Controls.Add(this.panLeft);
            // 
            // splitTop.Panel2
            // 
            this.splitTop.Panel2.Controls.Add(this.tlpEditors);
            this.splitTop.Size = new System.Drawing.Size(950, 250);
            this.splitTop.SplitterDistance = 650;
            this.splitTop.TabIndex = 23;
            // 
            // panLeft
            // 
            this.panLeft.BackColor = System.Drawing.Color.Transparent;
            this.panLeft.Controls.Add(this.panInstitutionDetail);
            this.panLeft.Controls.Add(this.asociatedTOListCTRL1);
            this.panLeft.Controls.Add(this.grdRatings);
            this.panLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLeft.Location = new System.Drawing.Point(0, 0);
            this.panLeft.Name = "panLeft";
            this.panLeft.Size = new System.Drawing.Size(473, 250);
            this.panLeft.TabIndex = 18;
            // 
            // asociatedTOListCTRL1
            // 
            this.asociatedTOListCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.asociatedTOListCTRL1.IGStyleSetName = "";
            this.asociatedTOListCTRL1.Location = new System.Drawing.Point(0, 0);
            this.asociatedTOListCTRL1.Name = "asociatedTOListCTRL1";
            this.asociatedTOListCTRL1.selectedDate = new System.DateTime(0L);
            this.asociatedTOListCTRL1.selectedInstitution = null;
            this.asociatedTOListCTRL1.Size = new System.Drawing.Size(470, 249);
            this.asociatedTOListCTRL1.TabIndex = 16;
            this.asociatedTOListCTRL1.TOinstanceList = null;
            this.asociatedTOListCTRL1.TOinstanceListGUI = null;
            // 
            // tlpEditors
            // 
            this.tlpEditors.AutoScroll = true;
            this.tlpEditors.AutoScrollMargin = new System.Drawing.Size(20, 20);
            this.tlpEditors.AutoScrollMinSize = new System.Drawing.Size(20, 20);
            this.tlpEditors.AutoSize = true;
            this.tlpEditors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpEditors.BackColor = System.Drawing.Color.Transparent;
            this.tlpEditors.ColumnCount = 2;
            this.tlpEditors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpEditors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpEditors.Controls.Add(this.lblPriority, 0, 27);
            this.tlpEditors.Controls.Add(this.lblPromoPackage, 0, 1);
            this.tlpEditors.Controls.Add(this.cmbPromoPackage, 1, 1);
            this.tlpEditors.Controls.Add(this.lblDistributorCode, 0, 19);
            this.tlpEditors.Controls.Add(this.lblTOExternalID, 0, 18);
            this.tlpEditors.Controls.Add(this.lblBillToAddress, 0, 17);
            this.tlpEditors.Controls.Add(this.lblProfileValue, 1, 10);
            this.tlpEditors.Controls.Add(this.lblParentTO, 0, 13);
            this.tlpEditors.Controls.Add(this.lblSelectTemplate, 0, 0);
            this.tlpEditors.Controls.Add(this.cmbTemplate, 1, 0);
            this.tlpEditors.Controls.Add(this.dteDate, 1, 9);
            this.tlpEditors.Controls.Add(this.lblSelectDate, 0, 9);
            this.tlpEditors.Controls.Add(this.chkUseWarehouse, 0, 2);
            this.tlpEditors.Controls.Add(this.teNote, 1, 7);
            this.tlpEditors.Controls.Add(this.lblNote, 0, 7);
            this.tlpEditors.Controls.Add(this.lblSelectWarehouse, 0, 3);
            this.tlpEditors.Controls.Add(this.cmbWarehouse, 1, 3);
            this.tlpEditors.Controls.Add(this.lblSelectDistributor, 0, 4);
            this.tlpEditors.Controls.Add(this.cmbDistributor, 1, 4);
            this.tlpEditors.Controls.Add(this.lblProfile, 0, 10);
            this.tlpEditors.Controls.Add(this.lblCollect, 0, 11);
            this.tlpEditors.Controls.Add(this.lblMotivation, 0, 12);
            this.tlpEditors.Controls.Add(this.chkCollect, 1, 11);
            this.tlpEditors.Controls.Add(this.cmbMotivation, 1, 12);
            this.tlpEditors.Controls.Add(this.cmbParentTO, 1, 13);
            this.tlpEditors.Controls.Add(this.lblPaymentType, 0, 14);
            this.tlpEditors.Controls.Add(this.cmbPaymentType, 1, 14);
            this.tlpEditors.Controls.Add(this.cmbPayDay, 1, 15);
            this.tlpEditors.Controls.Add(this.lblPayDate, 0, 15);
            this.tlpEditors.Controls.Add(this.lblShippingDate, 0, 16);
            this.tlpEditors.Controls.Add(this.dteShipping, 1, 16);
            this.tlpEditors.Controls.Add(this.cmbBillToAddress, 1, 17);
            this.tlpEditors.Controls.Add(this.teExternalID, 1, 18);
            this.tlpEditors.Controls.Add(this.cmbSecondDistributor, 1, 5);
            this.tlpEditors.Controls.Add(this.lblSecondDistributor, 0, 5);
            this.tlpEditors.Controls.Add(this.lblSecondDistributorCode, 0, 20);
            this.tlpEditors.Controls.Add(this.cmbDistributorsEmail, 1, 21);
            this.tlpEditors.Controls.Add(this.lblDistributorEmail, 0, 21);
            this.tlpEditors.Controls.Add(this.lblPharmacist, 0, 22);
            this.tlpEditors.Controls.Add(this.cmbPharmacist, 1, 22);
            this.tlpEditors.Controls.Add(this.teSecondDistrCode, 1, 20);
            this.tlpEditors.Controls.Add(this.teDistributorCode, 1, 19);
            this.tlpEditors.Controls.Add(this.lblGlobalDiscount, 0, 23);
            this.tlpEditors.Controls.Add(this.lblNote2, 0, 32);
            this.tlpEditors.Controls.Add(this.panGlobalDiscount, 1, 23);
            this.tlpEditors.Controls.Add(this.teNote2, 1, 32);
            this.tlpEditors.Controls.Add(this.lblDistributorOC, 0, 25);
            this.tlpEditors.Controls.Add(this.lblDistributorOCValue, 1, 25);
            this.tlpEditors.Controls.Add(this.cmbPriority, 1, 27);
            this.tlpEditors.Controls.Add(this.lblStockInfoDateValue, 1, 26);
            this.tlpEditors.Controls.Add(this.lblStockInfoDate, 0, 26);
            this.tlpEditors.Controls.Add(this.lblDeffered, 0, 28);
            this.tlpEditors.Controls.Add(this.lblTOChannelType, 0, 29);
            this.tlpEditors.Controls.Add(this.cmbChannelType, 1, 29);
            this.tlpEditors.Controls.Add(this.chkDeffered, 1, 28);
            this.tlpEditors.Controls.Add(this.lblSequenceLength, 0, 30);
            this.tlpEditors.Controls.Add(this.cmbSequenceLength, 1, 30);
            this.tlpEditors.Controls.Add(this.lblSequenceLengthValue, 1, 30);
            this.tlpEditors.Controls.Add(this.lblIncident, 0, 31);
            this.tlpEditors.Controls.Add(this.cmbIncident, 1, 31);
            this.tlpEditors.Controls.Add(this.lblNegativePlatform, 0, 33);
            this.tlpEditors.Controls.Add(this.chkNegativePlatform, 1, 33);
            this.tlpEditors.Controls.Add(this.lblPlatformType, 0, 34);
            this.tlpEditors.Controls.Add(this.cmbPlatformType, 1, 34);
            this.tlpEditors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEditors.Location = new System.Drawing.Point(0, 0);
            this.tlpEditors.Name = "tlpEditors";
            this.tlpEditors.RowCount = 35;
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpEditors.Size = new System.Drawing.Size(473, 250);
            this.tlpEditors.TabIndex = 17;
            // 
            // lblPriority
            // 
            this.lblPriority.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPriority.AutoSize = true;
            this.lblPriority.Location = new System.Drawing.Point(90, 657);
            this.lblPriority.Margin = new System.Windows.Forms.Padding(5);
            this.lblPriority.Name = "lblPriority";
            this.lblPriority.Size = new System.Drawing.Size(43, 14);
            this.lblPriority.TabIndex = 55;
            this.lblPriority.Text = "Priority:";
            // 
            // lblPromoPackage
            // 
            this.lblPromoPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPromoPackage.AutoSize = true;
            this.lblPromoPackage.Location = new System.Drawing.Point(48, 30);
            this.lblPromoPackage.Margin = new System.Windows.Forms.Padding(5);
            this.lblPromoPackage.Name = "lblPromoPackage";
            this.lblPromoPackage.Size = new System.Drawing.Size(85, 14);
            this.lblPromoPackage.TabIndex = 48;
            this.lblPromoPackage.Text = "PromoPackage:";
            // 
            // cmbPromoPackage
            // 
            this.cmbPromoPackage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPromoPackage.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbPromoPackage.Location = new System.Drawing.Point(140, 27);
            this.cmbPromoPackage.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPromoPackage.Name = "cmbPromoPackage";
            this.cmbPromoPackage.Size = new System.Drawing.Size(331, 21);
            this.cmbPromoPackage.TabIndex = 49;
            this.cmbPromoPackage.ValueChanged += new System.EventHandler(this.cmbPromoPackage_ValueChanged);
            // 
            // lblDistributorCode
            // 
            this.lblDistributorCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDistributorCode.AutoSize = true;
            this.lblDistributorCode.Location = new System.Drawing.Point(46, 482);
            this.lblDistributorCode.Margin = new System.Windows.Forms.Padding(5);
            this.lblDistributorCode.Name = "lblDistributorCode";
            this.lblDistributorCode.Size = new System.Drawing.Size(87, 14);
            this.lblDistributorCode.TabIndex = 36;
            this.lblDistributorCode.Text = "Distributor code:";
            // 
            // lblTOExternalID
            // 
            this.lblTOExternalID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTOExternalID.AutoSize = true;
            this.lblTOExternalID.Location = new System.Drawing.Point(70, 457);
            this.lblTOExternalID.Margin = new System.Windows.Forms.Padding(5);
            this.lblTOExternalID.Name = "lblTOExternalID";
            this.lblTOExternalID.Size = new System.Drawing.Size(63, 14);
            this.lblTOExternalID.TabIndex = 32;
            this.lblTOExternalID.Text = "External ID:";
            // 
            // lblBillToAddress
            // 
            this.lblBillToAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBillToAddress.AutoSize = true;
            this.lblBillToAddress.Location = new System.Drawing.Point(55, 432);
            this.lblBillToAddress.Margin = new System.Windows.Forms.Padding(5);
            this.lblBillToAddress.Name = "lblBillToAddress";
            this.lblBillToAddress.Size = new System.Drawing.Size(78, 14);
            this.lblBillToAddress.TabIndex = 30;
            this.lblBillToAddress.Text = "Bill to address:";
            // 
            // lblProfileValue
            // 
            this.lblProfileValue.AutoSize = true;
            this.lblProfileValue.Location = new System.Drawing.Point(143, 259);
            this.lblProfileValue.Margin = new System.Windows.Forms.Padding(5);
            this.lblProfileValue.Name = "lblProfileValue";
            this.lblProfileValue.Size = new System.Drawing.Size(72, 14);
            this.lblProfileValue.TabIndex = 23;
            this.lblProfileValue.Text = "[ProfileValue]";
            // 
            // lblParentTO
            // 
            this.lblParentTO.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblParentTO.AutoSize = true;
            this.lblParentTO.Location = new System.Drawing.Point(74, 332);
            this.lblParentTO.Margin = new System.Windows.Forms.Padding(5);
            this.lblParentTO.Name = "lblParentTO";
            this.lblParentTO.Size = new System.Drawing.Size(59, 14);
            this.lblParentTO.TabIndex = 18;
            this.lblParentTO.Text = "Parent TO:";
            // 
            // lblSelectTemplate
            // 
            this.lblSelectTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectTemplate.AutoSize = true;
            this.lblSelectTemplate.Location = new System.Drawing.Point(44, 5);
            this.lblSelectTemplate.Margin = new System.Windows.Forms.Padding(5);
            this.lblSelectTemplate.Name = "lblSelectTemplate";
            this.lblSelectTemplate.Size = new System.Drawing.Size(89, 14);
            this.lblSelectTemplate.TabIndex = 3;
            this.lblSelectTemplate.Text = "Select Template:";
            // 
            // cmbTemplate
            // 
            this.cmbTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbTemplate.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbTemplate.Location = new System.Drawing.Point(140, 2);
            this.cmbTemplate.Margin = new System.Windows.Forms.Padding(2);
            this.cmbTemplate.Name = "cmbTemplate";
            this.cmbTemplate.Size = new System.Drawing.Size(331, 21);
            this.cmbTemplate.TabIndex = 8;
            this.cmbTemplate.ValueChanged += new System.EventHandler(this.cmbTemplate_ValueChanged);
            // 
            // dteDate
            // 
            this.dteDate.DateTime = new System.DateTime(2009, 10, 18, 0, 0, 0, 0);
            this.dteDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dteDate.Location = new System.Drawing.Point(140, 231);
            this.dteDate.Margin = new System.Windows.Forms.Padding(2);
            this.dteDate.Name = "dteDate";
            this.dteDate.Size = new System.Drawing.Size(331, 21);
            this.dteDate.TabIndex = 13;
            this.dteDate.Value = new System.DateTime(2009, 10, 18, 0, 0, 0, 0);
            this.dteDate.ValueChanged += new System.EventHandler(this.dteDate_ValueChanged);
            this.dteDate.AfterCloseUp += new System.EventHandler(this.dteDate_AfterCloseUp);
            this.dteDate.Validated += new System.EventHandler(this.dteDate_Validated);
            // 
            // lblSelectDate
            // 
            this.lblSelectDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectDate.AutoSize = true;
            this.lblSelectDate.Location = new System.Drawing.Point(58, 234);
            this.lblSelectDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblSelectDate.Name = "lblSelectDate";
            this.lblSelectDate.Size = new System.Drawing.Size(75, 14);
            this.lblSelectDate.TabIndex = 14;
            this.lblSelectDate.Text = "Creation date:";
            // 
            // chkUseWarehouse
            // 
            this.chkUseWarehouse.BackColor = System.Drawing.Color.Transparent;
            this.chkUseWarehouse.BackColorInternal = System.Drawing.Color.Transparent;
            this.chkUseWarehouse.Checked = true;
            this.chkUseWarehouse.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseWarehouse.Location = new System.Drawing.Point(3, 53);
            this.chkUseWarehouse.Name = "chkUseWarehouse";
            this.chkUseWarehouse.Size = new System.Drawing.Size(132, 20);
            this.chkUseWarehouse.TabIndex = 12;
            this.chkUseWarehouse.Text = "Use warehouses";
            this.chkUseWarehouse.CheckedChanged += new System.EventHandler(this.chkUseWarehouse_CheckedChanged);
            // 
            // teNote
            // 
            this.teNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teNote.Location = new System.Drawing.Point(140, 153);
            this.teNote.Margin = new System.Windows.Forms.Padding(2);
            this.teNote.Multiline = true;
            this.teNote.Name = "teNote";
            this.teNote.Size = new System.Drawing.Size(331, 39);
            this.teNote.TabIndex = 6;
            this.teNote.Text = "...your note";
            this.teNote.AfterEnterEditMode += new System.EventHandler(this.teNote_AfterEnterEditMode);
            this.teNote.TextChanged += new System.EventHandler(this.teNote_TextChanged);
            // 
            // lblNote
            // 
            this.lblNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(99, 159);
            this.lblNote.Margin = new System.Windows.Forms.Padding(8);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(31, 14);
            this.lblNote.TabIndex = 7;
            this.lblNote.Text = "Note:";
            // 
            // lblSelectWarehouse
            // 
            this.lblSelectWarehouse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectWarehouse.AutoSize = true;
            this.lblSelectWarehouse.Location = new System.Drawing.Point(33, 81);
            this.lblSelectWarehouse.Margin = new System.Windows.Forms.Padding(5);
            this.lblSelectWarehouse.Name = "lblSelectWarehouse";
            this.lblSelectWarehouse.Size = new System.Drawing.Size(100, 14);
            this.lblSelectWarehouse.TabIndex = 10;
            this.lblSelectWarehouse.Text = "Select Warehouse:";
            // 
            // cmbWarehouse
            // 
            this.cmbWarehouse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbWarehouse.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbWarehouse.Location = new System.Drawing.Point(140, 78);
            this.cmbWarehouse.Margin = new System.Windows.Forms.Padding(2);
            this.cmbWarehouse.Name = "cmbWarehouse";
            this.cmbWarehouse.Size = new System.Drawing.Size(331, 21);
            this.cmbWarehouse.TabIndex = 11;
            this.cmbWarehouse.ValueChanged += new System.EventHandler(this.cmbWarehouse_ValueChanged);
            // 
            // lblSelectDistributor
            // 
            this.lblSelectDistributor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelectDistributor.AutoSize = true;
            this.lblSelectDistributor.Location = new System.Drawing.Point(39, 106);
            this.lblSelectDistributor.Margin = new System.Windows.Forms.Padding(5);
            this.lblSelectDistributor.Name = "lblSelectDistributor";
            this.lblSelectDistributor.Size = new System.Drawing.Size(94, 14);
            this.lblSelectDistributor.TabIndex = 5;
            this.lblSelectDistributor.Text = "Select Distributor:";
            // 
            // cmbDistributor
            // 
            this.cmbDistributor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDistributor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbDistributor.Location = new System.Drawing.Point(140, 103);
            this.cmbDistributor.Margin = new System.Windows.Forms.Padding(2);
            this.cmbDistributor.Name = "cmbDistributor";
            this.cmbDistributor.Size = new System.Drawing.Size(331, 21);
            this.cmbDistributor.TabIndex = 9;
            this.cmbDistributor.ValueChanged += new System.EventHandler(this.cmbDistributor_ValueChanged);
            // 
            // lblProfile
            // 
            this.lblProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(60, 259);
            this.lblProfile.Margin = new System.Windows.Forms.Padding(5);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(73, 14);
            this.lblProfile.TabIndex = 15;
            this.lblProfile.Text = "[ProfileName]";
            // 
            // lblCollect
            // 
            this.lblCollect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCollect.AutoSize = true;
            this.lblCollect.Location = new System.Drawing.Point(91, 283);
            this.lblCollect.Margin = new System.Windows.Forms.Padding(5);
            this.lblCollect.Name = "lblCollect";
            this.lblCollect.Size = new System.Drawing.Size(42, 14);
            this.lblCollect.TabIndex = 16;
            this.lblCollect.Text = "Collect:";
            // 
            // lblMotivation
            // 
            this.lblMotivation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMotivation.AutoSize = true;
            this.lblMotivation.Location = new System.Drawing.Point(74, 307);
            this.lblMotivation.Margin = new System.Windows.Forms.Padding(5);
            this.lblMotivation.Name = "lblMotivation";
            this.lblMotivation.Size = new System.Drawing.Size(59, 14);
            this.lblMotivation.TabIndex = 17;
            this.lblMotivation.Text = "Motivation:";
            // 
            // lblIncident
            // 
            this.lblIncident.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblIncident.AutoSize = true;
            this.lblIncident.Location = new System.Drawing.Point(74, 307);
            this.lblIncident.Margin = new System.Windows.Forms.Padding(5);
            this.lblIncident.Name = "lblIncident";
            this.lblIncident.Size = new System.Drawing.Size(59, 14);
            this.lblIncident.TabIndex = 17;
            this.lblIncident.Text = "Incident:";
            // 
            // chkCollect
            // 
            this.chkCollect.Checked = true;
            this.chkCollect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCollect.Location = new System.Drawing.Point(141, 281);
            this.chkCollect.Name = "chkCollect";
            this.chkCollect.Size = new System.Drawing.Size(150, 14);
            this.chkCollect.TabIndex = 20;
            this.chkCollect.CheckedChanged += new System.EventHandler(this.chkCollect_CheckedChanged);
            // 
            // cmbMotivation
            // 
            this.cmbMotivation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbMotivation.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbMotivation.Location = new System.Drawing.Point(140, 304);
            this.cmbMotivation.Margin = new System.Windows.Forms.Padding(2);
            this.cmbMotivation.Name = "cmbMotivation";
            this.cmbMotivation.Size = new System.Drawing.Size(331, 21);
            this.cmbMotivation.TabIndex = 21;
            this.cmbMotivation.ValueChanged += new System.EventHandler(this.cmbMotivation_ValueChanged);
            // 
            // cmbIncident
            // 
            this.cmbIncident.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbIncident.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbIncident.Location = new System.Drawing.Point(140, 304);
            this.cmbIncident.Margin = new System.Windows.Forms.Padding(2);
            this.cmbIncident.Name = "cmbIncident";
            this.cmbIncident.Size = new System.Drawing.Size(331, 21);
            this.cmbIncident.TabIndex = 21;
            this.cmbIncident.ValueChanged += new System.EventHandler(this.cmbIncident_ValueChanged);
            // 
            // cmbParentTO
            // 
            this.cmbParentTO.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbParentTO.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbParentTO.Location = new System.Drawing.Point(140, 329);
            this.cmbParentTO.Margin = new System.Windows.Forms.Padding(2);
            this.cmbParentTO.Name = "cmbParentTO";
            this.cmbParentTO.Size = new System.Drawing.Size(331, 21);
            this.cmbParentTO.TabIndex = 22;
            this.cmbParentTO.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbParentTO_BeforeDropDown);
            this.cmbParentTO.ValueChanged += new System.EventHandler(this.cmbParentTO_ValueChanged);
            // 
            // lblPaymentType
            // 
            this.lblPaymentType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPaymentType.AutoSize = true;
            this.lblPaymentType.Location = new System.Drawing.Point(56, 357);
            this.lblPaymentType.Margin = new System.Windows.Forms.Padding(5);
            this.lblPaymentType.Name = "lblPaymentType";
            this.lblPaymentType.Size = new System.Drawing.Size(77, 14);
            this.lblPaymentType.TabIndex = 24;
            this.lblPaymentType.Text = "PaymentType:";
            // 
            // cmbPaymentType
            // 
            this.cmbPaymentType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPaymentType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbPaymentType.Location = new System.Drawing.Point(140, 354);
            this.cmbPaymentType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPaymentType.Name = "cmbPaymentType";
            this.cmbPaymentType.Size = new System.Drawing.Size(331, 21);
            this.cmbPaymentType.TabIndex = 25;
            this.cmbPaymentType.ValueChanged += new System.EventHandler(this.cmbPaymentType_ValueChanged);
            // 
            // cmbPayDay
            // 
            this.cmbPayDay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPayDay.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbPayDay.Location = new System.Drawing.Point(140, 379);
            this.cmbPayDay.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPayDay.Name = "cmbPayDay";
            this.cmbPayDay.Nullable = false;
            this.cmbPayDay.Size = new System.Drawing.Size(331, 21);
            this.cmbPayDay.TabIndex = 27;
            this.cmbPayDay.ValueChanged += new System.EventHandler(this.cmbPayDay_ValueChanged);
            // 
            // lblPayDate
            // 
            this.lblPayDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPayDate.AutoSize = true;
            this.lblPayDate.Location = new System.Drawing.Point(83, 382);
            this.lblPayDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblPayDate.Name = "lblPayDate";
            this.lblPayDate.Size = new System.Drawing.Size(50, 14);
            this.lblPayDate.TabIndex = 26;
            this.lblPayDate.Text = "Pay Day:";
            // 
            // lblShippingDate
            // 
            this.lblShippingDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblShippingDate.AutoSize = true;
            this.lblShippingDate.Location = new System.Drawing.Point(56, 407);
            this.lblShippingDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblShippingDate.Name = "lblShippingDate";
            this.lblShippingDate.Size = new System.Drawing.Size(77, 14);
            this.lblShippingDate.TabIndex = 28;
            this.lblShippingDate.Text = "Shipping date:";
            // 
            // dteShipping
            // 
            this.dteShipping.DateTime = new System.DateTime(2009, 10, 18, 0, 0, 0, 0);
            this.dteShipping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dteShipping.Location = new System.Drawing.Point(140, 404);
            this.dteShipping.Margin = new System.Windows.Forms.Padding(2);
            this.dteShipping.Name = "dteShipping";
            this.dteShipping.Size = new System.Drawing.Size(331, 21);
            this.dteShipping.TabIndex = 29;
            this.dteShipping.Value = new System.DateTime(2009, 10, 18, 0, 0, 0, 0);
            this.dteShipping.Validated += new System.EventHandler(this.dteShipping_Validated);
            // 
            // cmbBillToAddress
            // 
            this.cmbBillToAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbBillToAddress.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbBillToAddress.Location = new System.Drawing.Point(140, 429);
            this.cmbBillToAddress.Margin = new System.Windows.Forms.Padding(2);
            this.cmbBillToAddress.Name = "cmbBillToAddress";
            this.cmbBillToAddress.Nullable = false;
            this.cmbBillToAddress.Size = new System.Drawing.Size(331, 21);
            this.cmbBillToAddress.TabIndex = 31;
            this.cmbBillToAddress.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbBillToAddress_BeforeDropDown);
            this.cmbBillToAddress.ValueChanged += new System.EventHandler(this.cmbBillToAddress_ValueChanged);
            // 
            // teExternalID
            // 
            this.teExternalID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teExternalID.Location = new System.Drawing.Point(140, 454);
            this.teExternalID.Margin = new System.Windows.Forms.Padding(2);
            this.teExternalID.Name = "teExternalID";
            this.teExternalID.Size = new System.Drawing.Size(331, 21);
            this.teExternalID.TabIndex = 33;
            this.teExternalID.Validated += new System.EventHandler(this.teExternalID_Validated);
            // 
            // cmbSecondDistributor
            // 
            this.cmbSecondDistributor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbSecondDistributor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbSecondDistributor.Location = new System.Drawing.Point(140, 128);
            this.cmbSecondDistributor.Margin = new System.Windows.Forms.Padding(2);
            this.cmbSecondDistributor.Name = "cmbSecondDistributor";
            this.cmbSecondDistributor.Size = new System.Drawing.Size(331, 21);
            this.cmbSecondDistributor.TabIndex = 43;
            this.cmbSecondDistributor.ValueChanged += new System.EventHandler(this.cmbSecondDistributor_ValueChanged);
            // 
            // lblSecondDistributor
            // 
            this.lblSecondDistributor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSecondDistributor.AutoSize = true;
            this.lblSecondDistributor.Location = new System.Drawing.Point(33, 131);
            this.lblSecondDistributor.Margin = new System.Windows.Forms.Padding(5);
            this.lblSecondDistributor.Name = "lblSecondDistributor";
            this.lblSecondDistributor.Size = new System.Drawing.Size(100, 14);
            this.lblSecondDistributor.TabIndex = 42;
            this.lblSecondDistributor.Text = "Second Distributor:";
            // 
            // lblSecondDistributorCode
            // 
            this.lblSecondDistributorCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSecondDistributorCode.AutoSize = true;
            this.lblSecondDistributorCode.Location = new System.Drawing.Point(21, 507);
            this.lblSecondDistributorCode.Margin = new System.Windows.Forms.Padding(5);
            this.lblSecondDistributorCode.Name = "lblSecondDistributorCode";
            this.lblSecondDistributorCode.Size = new System.Drawing.Size(112, 14);
            this.lblSecondDistributorCode.TabIndex = 44;
            this.lblSecondDistributorCode.Text = "Sec. Distributor code:";
            // 
            // cmbDistributorsEmail
            // 
            this.cmbDistributorsEmail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDistributorsEmail.Location = new System.Drawing.Point(140, 529);
            this.cmbDistributorsEmail.Margin = new System.Windows.Forms.Padding(2);
            this.cmbDistributorsEmail.Name = "cmbDistributorsEmail";
            this.cmbDistributorsEmail.Size = new System.Drawing.Size(331, 21);
            this.cmbDistributorsEmail.TabIndex = 37;
            this.cmbDistributorsEmail.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbDistributorsEmail_BeforeDropDown);
            // 
            // lblDistributorEmail
            // 
            this.lblDistributorEmail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDistributorEmail.AutoSize = true;
            this.lblDistributorEmail.Location = new System.Drawing.Point(42, 532);
            this.lblDistributorEmail.Margin = new System.Windows.Forms.Padding(5);
            this.lblDistributorEmail.Name = "lblDistributorEmail";
            this.lblDistributorEmail.Size = new System.Drawing.Size(91, 14);
            this.lblDistributorEmail.TabIndex = 34;
            this.lblDistributorEmail.Text = "Distributor Email:";
            // 
            // lblPharmacist
            // 
            this.lblPharmacist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPharmacist.AutoSize = true;
            this.lblPharmacist.Location = new System.Drawing.Point(69, 557);
            this.lblPharmacist.Margin = new System.Windows.Forms.Padding(5);
            this.lblPharmacist.Name = "lblPharmacist";
            this.lblPharmacist.Size = new System.Drawing.Size(64, 14);
            this.lblPharmacist.TabIndex = 40;
            this.lblPharmacist.Text = "Pharmacist:";
            // 
            // cmbPharmacist
            // 
            this.cmbPharmacist.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cmbPharmacist.Location = new System.Drawing.Point(140, 554);
            this.cmbPharmacist.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPharmacist.Name = "cmbPharmacist";
            this.cmbPharmacist.Size = new System.Drawing.Size(331, 21);
            this.cmbPharmacist.TabIndex = 41;
            this.cmbPharmacist.BeforeDropDown += new System.ComponentModel.CancelEventHandler(this.cmbPharmacist_BeforeDropDown);
            // 
            // teSecondDistrCode
            // 
            this.teSecondDistrCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teSecondDistrCode.Enabled = false;
            this.teSecondDistrCode.Location = new System.Drawing.Point(140, 504);
            this.teSecondDistrCode.Margin = new System.Windows.Forms.Padding(2);
            this.teSecondDistrCode.Name = "teSecondDistrCode";
            this.teSecondDistrCode.Size = new System.Drawing.Size(331, 21);
            this.teSecondDistrCode.TabIndex = 45;
            this.teSecondDistrCode.Validated += new System.EventHandler(this.teSecondDistrCode_Validated);
            // 
            // teDistributorCode
            // 
            this.teDistributorCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teDistributorCode.Enabled = false;
            this.teDistributorCode.Location = new System.Drawing.Point(140, 479);
            this.teDistributorCode.Margin = new System.Windows.Forms.Padding(2);
            this.teDistributorCode.Name = "teDistributorCode";
            this.teDistributorCode.Size = new System.Drawing.Size(331, 21);
            this.teDistributorCode.TabIndex = 35;
            this.teDistributorCode.Validated += new System.EventHandler(this.teDistributorCode_Validated);
            // 
            // lblGlobalDiscount
            // 
            this.lblGlobalDiscount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGlobalDiscount.AutoSize = true;
            this.lblGlobalDiscount.Location = new System.Drawing.Point(48, 582);
            this.lblGlobalDiscount.Margin = new System.Windows.Forms.Padding(5);
            this.lblGlobalDiscount.Name = "lblGlobalDiscount";
            this.lblGlobalDiscount.Size = new System.Drawing.Size(85, 14);
            this.lblGlobalDiscount.TabIndex = 38;
            this.lblGlobalDiscount.Text = "Global discount:";
            // 
            // lblNote2
            // 
            this.lblNote2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNote2.AutoSize = true;
            this.lblNote2.Location = new System.Drawing.Point(92, 202);
            this.lblNote2.Margin = new System.Windows.Forms.Padding(8);
            this.lblNote2.Name = "lblNote2";
            this.lblNote2.Size = new System.Drawing.Size(38, 14);
            this.lblNote2.TabIndex = 47;
            this.lblNote2.Text = "Note2:";
            // 
            // panGlobalDiscount
            // 
            this.panGlobalDiscount.Controls.Add(this.trackGlobalDiscount);
            this.panGlobalDiscount.Controls.Add(this.numGlobalDiscountValue);
            this.panGlobalDiscount.Dock = System.Windows.Forms.DockStyle.Top;
            this.panGlobalDiscount.Location = new System.Drawing.Point(141, 580);
            this.panGlobalDiscount.Name = "panGlobalDiscount";
            this.panGlobalDiscount.Size = new System.Drawing.Size(329, 21);
            this.panGlobalDiscount.TabIndex = 39;
            // 
            // trackGlobalDiscount
            // 
            calcManager.SetCalcSettings(trackGlobalDiscount, new Infragistics.Win.UltraWinCalcManager.CalcSettings("trackGlobalDiscount", null, null, "Value", Infragistics.Win.UltraWinCalcManager.CalcErrorIconAlignment.Default, typeof(decimal)));
            this.trackGlobalDiscount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackGlobalDiscount.LargeChange = 50;
            this.trackGlobalDiscount.Location = new System.Drawing.Point(0, 0);
            this.trackGlobalDiscount.MaxValue = 10000;
            this.trackGlobalDiscount.Name = "trackGlobalDiscount";
            this.trackGlobalDiscount.Size = new System.Drawing.Size(284, 21);
            this.trackGlobalDiscount.SmallChange = 10;
            this.trackGlobalDiscount.TabIndex = 0;
            this.trackGlobalDiscount.ValueChanged += new System.EventHandler(this.trackGlobalDiscount_ValueChanged);
            // 
            // numGlobalDiscountValue
            // 
            this.numGlobalDiscountValue.Dock = System.Windows.Forms.DockStyle.Right;
            this.numGlobalDiscountValue.FormatString = "N2";
            this.numGlobalDiscountValue.Location = new System.Drawing.Point(284, 0);
            this.numGlobalDiscountValue.MaskInput = "nn.nn";
            this.numGlobalDiscountValue.Name = "numGlobalDiscountValue";
            this.numGlobalDiscountValue.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numGlobalDiscountValue.Size = new System.Drawing.Size(45, 21);
            this.numGlobalDiscountValue.TabIndex = 1;
            this.numGlobalDiscountValue.ValueChanged += new System.EventHandler(this.numGlobalDiscountValue_ValueChanged);
            // 
            // teNote2
            // 
            this.teNote2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teNote2.Location = new System.Drawing.Point(140, 196);
            this.teNote2.Margin = new System.Windows.Forms.Padding(2);
            this.teNote2.Multiline = true;
            this.teNote2.Name = "teNote2";
            this.teNote2.Size = new System.Drawing.Size(331, 31);
            this.teNote2.TabIndex = 46;
            this.teNote2.Text = "...your note";
            this.teNote2.AfterEnterEditMode += new System.EventHandler(this.teNote2_AfterEnterEditMode);
            this.teNote2.TextChanged += new System.EventHandler(this.teNote2_TextChanged);
            // 
            // lblDistributorOC
            // 
            this.lblDistributorOC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDistributorOC.AutoSize = true;
            this.lblDistributorOC.Location = new System.Drawing.Point(34, 609);
            this.lblDistributorOC.Margin = new System.Windows.Forms.Padding(5);
            this.lblDistributorOC.Name = "lblDistributorOC";
            this.lblDistributorOC.Size = new System.Drawing.Size(99, 14);
            this.lblDistributorOC.TabIndex = 50;
            this.lblDistributorOC.Text = "Distribution centre:";
            // 
            // lblDistributorOCValue
            // 
            this.lblDistributorOCValue.AutoSize = true;
            this.lblDistributorOCValue.Location = new System.Drawing.Point(143, 609);
            this.lblDistributorOCValue.Margin = new System.Windows.Forms.Padding(5);
            this.lblDistributorOCValue.Name = "lblDistributorOCValue";
            this.lblDistributorOCValue.Size = new System.Drawing.Size(0, 0);
            this.lblDistributorOCValue.TabIndex = 51;
            // 
            // cmbPriority
            // 
            this.cmbPriority.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPriority.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbPriority.Location = new System.Drawing.Point(140, 654);
            this.cmbPriority.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPriority.Name = "cmbPriority";
            this.cmbPriority.Nullable = false;
            this.cmbPriority.Size = new System.Drawing.Size(331, 21);
            this.cmbPriority.TabIndex = 54;
            this.cmbPriority.ValueChanged += new System.EventHandler(this.cmbPriority_ValueChanged);
            // 
            // lblStockInfoDateValue
            // 
            this.lblStockInfoDateValue.AutoSize = true;
            this.lblStockInfoDateValue.Location = new System.Drawing.Point(143, 633);
            this.lblStockInfoDateValue.Margin = new System.Windows.Forms.Padding(5);
            this.lblStockInfoDateValue.Name = "lblStockInfoDateValue";
            this.lblStockInfoDateValue.Size = new System.Drawing.Size(0, 0);
            this.lblStockInfoDateValue.TabIndex = 52;
            // 
            // lblStockInfoDate
            // 
            this.lblStockInfoDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStockInfoDate.AutoSize = true;
            this.lblStockInfoDate.Location = new System.Drawing.Point(52, 633);
            this.lblStockInfoDate.Margin = new System.Windows.Forms.Padding(5);
            this.lblStockInfoDate.Name = "lblStockInfoDate";
            this.lblStockInfoDate.Size = new System.Drawing.Size(81, 14);
            this.lblStockInfoDate.TabIndex = 53;
            this.lblStockInfoDate.Text = "Stock info time:";
            // 
            // chkDeffered
            // 
            this.chkDeffered.Checked = true;
            this.chkDeffered.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDeffered.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkDeffered.Location = new System.Drawing.Point(141, 680);
            this.chkDeffered.Name = "chkDeffered";
            this.chkDeffered.Size = new System.Drawing.Size(329, 18);
            this.chkDeffered.TabIndex = 57;
            this.chkDeffered.CheckedChanged += new System.EventHandler(this.chkDeffered_CheckedChanged);
            // 
            // lblDeffered
            // 
            this.lblDeffered.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDeffered.AutoSize = true;
            this.lblDeffered.Location = new System.Drawing.Point(82, 682);
            this.lblDeffered.Margin = new System.Windows.Forms.Padding(5);
            this.lblDeffered.Name = "lblDeffered";
            this.lblDeffered.Size = new System.Drawing.Size(51, 14);
            this.lblDeffered.TabIndex = 56;
            this.lblDeffered.Text = "Deffered:";
            // 
            // chkNegativePlatform
            // 
            this.chkNegativePlatform.Checked = true;
            this.chkNegativePlatform.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNegativePlatform.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkNegativePlatform.Location = new System.Drawing.Point(141, 680);
            this.chkNegativePlatform.Name = "chkNegativePlatform";
            this.chkNegativePlatform.Size = new System.Drawing.Size(329, 18);
            this.chkNegativePlatform.TabIndex = 57;
            this.chkNegativePlatform.CheckedChanged += new System.EventHandler(this.chkNegativePlatform_CheckedChanged);
            // 
            // lblNegativePlatform
            // 
            this.lblNegativePlatform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNegativePlatform.AutoSize = true;
            this.lblNegativePlatform.Location = new System.Drawing.Point(82, 682);
            this.lblNegativePlatform.Margin = new System.Windows.Forms.Padding(5);
            this.lblNegativePlatform.Name = "lblNegativePlatform";
            this.lblNegativePlatform.Size = new System.Drawing.Size(51, 14);
            this.lblNegativePlatform.TabIndex = 56;
            this.lblNegativePlatform.Text = "Negative platform:";
            // 
            // tlpSummaries
            // 
            this.tlpSummaries.BackColor = System.Drawing.Color.Transparent;
            this.tlpSummaries.ColumnCount = 4;
            this.tlpSummaries.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSummaries.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpSummaries.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpSummaries.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpSummaries.Controls.Add(this.lblSum10, 0, 0);
            this.tlpSummaries.Controls.Add(this.lblSum11, 0, 1);
            this.tlpSummaries.Controls.Add(this.lblSum12, 0, 2);
            this.tlpSummaries.Controls.Add(this.lblSum9, 3, 2);
            this.tlpSummaries.Controls.Add(this.lblSum8, 2, 2);
            this.tlpSummaries.Controls.Add(this.lblSum7, 1, 2);
            this.tlpSummaries.Controls.Add(this.lblSum5, 2, 1);
            this.tlpSummaries.Controls.Add(this.lblSum1, 1, 0);
            this.tlpSummaries.Controls.Add(this.lblSum2, 2, 0);
            this.tlpSummaries.Controls.Add(this.lblSum3, 3, 0);
            this.tlpSummaries.Controls.Add(this.lblSum4, 1, 1);
            this.tlpSummaries.Controls.Add(this.lblSum6, 3, 1);
            this.tlpSummaries.Controls.Add(this.lblSum13, 0, 4);
            this.tlpSummaries.Controls.Add(this.lblSum14, 1, 4);
            this.tlpSummaries.Controls.Add(this.lblSum15, 2, 4);
            this.tlpSummaries.Controls.Add(this.lblSum16, 3, 4);
            this.tlpSummaries.Controls.Add(this.grdLastNTOs, 0, 5);
            this.tlpSummaries.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpSummaries.Location = new System.Drawing.Point(0, 272);
            this.tlpSummaries.Name = "tlpSummaries";
            this.tlpSummaries.RowCount = 5;
            this.tlpSummaries.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSummaries.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSummaries.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSummaries.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSummaries.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSummaries.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSummaries.Size = new System.Drawing.Size(950, 140);
            this.tlpSummaries.TabIndex = 22;
            // 
            // lblSum10
            // 
            this.lblSum10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.FontData.BoldAsString = "True";
            this.lblSum10.Appearance = appearance1;
            this.lblSum10.AutoSize = true;
            this.lblSum10.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblSum10.Location = new System.Drawing.Point(2, 1);
            this.lblSum10.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum10.Name = "lblSum10";
            this.lblSum10.Size = new System.Drawing.Size(0, 0);
            this.lblSum10.TabIndex = 31;
            // 
            // lblSum11
            // 
            this.lblSum11.Appearance = appearance1;
            this.lblSum11.AutoSize = true;
            this.lblSum11.Location = new System.Drawing.Point(1, 3);
            this.lblSum11.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum11.Name = "lblSum11";
            this.lblSum11.Size = new System.Drawing.Size(0, 0);
            this.lblSum11.TabIndex = 31;
            // 
            // lblSum12
            // 
            this.lblSum12.Appearance = appearance1;
            this.lblSum12.AutoSize = true;
            this.lblSum12.Location = new System.Drawing.Point(1, 5);
            this.lblSum12.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum12.Name = "lblSum12";
            this.lblSum12.Size = new System.Drawing.Size(0, 0);
            this.lblSum12.TabIndex = 31;
            // 
            // lblSum9
            // 
            this.lblSum9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.FontData.BoldAsString = "True";
            this.lblSum9.Appearance = appearance2;
            this.lblSum9.AutoSize = true;
            this.lblSum9.Location = new System.Drawing.Point(949, 5);
            this.lblSum9.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum9.Name = "lblSum9";
            this.lblSum9.Size = new System.Drawing.Size(0, 0);
            this.lblSum9.TabIndex = 29;
            // 
            // lblSum8
            // 
            this.lblSum8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.FontData.BoldAsString = "True";
            this.lblSum8.Appearance = appearance3;
            this.lblSum8.AutoSize = true;
            this.lblSum8.Location = new System.Drawing.Point(633, 5);
            this.lblSum8.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum8.Name = "lblSum8";
            this.lblSum8.Size = new System.Drawing.Size(0, 0);
            this.lblSum8.TabIndex = 28;
            // 
            // lblSum7
            // 
            this.lblSum7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.FontData.BoldAsString = "True";
            this.lblSum7.Appearance = appearance4;
            this.lblSum7.AutoSize = true;
            this.lblSum7.Location = new System.Drawing.Point(317, 5);
            this.lblSum7.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum7.Name = "lblSum7";
            this.lblSum7.Size = new System.Drawing.Size(0, 0);
            this.lblSum7.TabIndex = 27;
            // 
            // lblSum5
            // 
            this.lblSum5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.FontData.BoldAsString = "True";
            this.lblSum5.Appearance = appearance5;
            this.lblSum5.AutoSize = true;
            this.lblSum5.Location = new System.Drawing.Point(633, 3);
            this.lblSum5.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum5.Name = "lblSum5";
            this.lblSum5.Size = new System.Drawing.Size(0, 0);
            this.lblSum5.TabIndex = 26;
            // 
            // lblSum1
            // 
            this.lblSum1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.FontData.BoldAsString = "True";
            this.lblSum1.Appearance = appearance6;
            this.lblSum1.AutoSize = true;
            this.lblSum1.Location = new System.Drawing.Point(317, 1);
            this.lblSum1.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum1.Name = "lblSum1";
            this.lblSum1.Size = new System.Drawing.Size(0, 0);
            this.lblSum1.TabIndex = 23;
            // 
            // lblSum2
            // 
            this.lblSum2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.FontData.BoldAsString = "True";
            this.lblSum2.Appearance = appearance7;
            this.lblSum2.AutoSize = true;
            this.lblSum2.Location = new System.Drawing.Point(633, 1);
            this.lblSum2.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum2.Name = "lblSum2";
            this.lblSum2.Size = new System.Drawing.Size(0, 0);
            this.lblSum2.TabIndex = 20;
            // 
            // lblSum3
            // 
            this.lblSum3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance8.FontData.BoldAsString = "True";
            this.lblSum3.Appearance = appearance8;
            this.lblSum3.AutoSize = true;
            this.lblSum3.Location = new System.Drawing.Point(949, 1);
            this.lblSum3.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum3.Name = "lblSum3";
            this.lblSum3.Size = new System.Drawing.Size(0, 0);
            this.lblSum3.TabIndex = 21;
            // 
            // lblSum4
            // 
            this.lblSum4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance9.FontData.BoldAsString = "True";
            this.lblSum4.Appearance = appearance9;
            this.lblSum4.AutoSize = true;
            this.lblSum4.Location = new System.Drawing.Point(317, 3);
            this.lblSum4.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum4.Name = "lblSum4";
            this.lblSum4.Size = new System.Drawing.Size(0, 0);
            this.lblSum4.TabIndex = 25;
            // 
            // lblSum6
            // 
            this.lblSum6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance10.FontData.BoldAsString = "True";
            this.lblSum6.Appearance = appearance10;
            this.lblSum6.AutoSize = true;
            this.lblSum6.Location = new System.Drawing.Point(949, 3);
            this.lblSum6.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum6.Name = "lblSum6";
            this.lblSum6.Size = new System.Drawing.Size(0, 0);
            this.lblSum6.TabIndex = 24;
            // 
            // lblSum13
            // 
            this.lblSum13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSum13.Appearance = appearance1;
            this.lblSum13.AutoSize = true;
            this.lblSum13.Location = new System.Drawing.Point(2, 7);
            this.lblSum13.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum13.Name = "lblSum13";
            this.lblSum13.Size = new System.Drawing.Size(0, 0);
            this.lblSum13.TabIndex = 31;
            // 
            // lblSum14
            // 
            this.lblSum14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSum14.Appearance = appearance1;
            this.lblSum14.AutoSize = true;
            this.lblSum14.Location = new System.Drawing.Point(317, 7);
            this.lblSum14.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum14.Name = "lblSum14";
            this.lblSum14.Size = new System.Drawing.Size(0, 0);
            this.lblSum14.TabIndex = 31;
            // 
            // lblSum15
            // 
            this.lblSum15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSum15.Appearance = appearance1;
            this.lblSum15.AutoSize = true;
            this.lblSum15.Location = new System.Drawing.Point(633, 7);
            this.lblSum15.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum15.Name = "lblSum15";
            this.lblSum15.Size = new System.Drawing.Size(0, 0);
            this.lblSum15.TabIndex = 31;
            // 
            // lblSum16
            // 
            this.lblSum16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSum16.Appearance = appearance1;
            this.lblSum16.AutoSize = true;
            this.lblSum16.Location = new System.Drawing.Point(949, 7);
            this.lblSum16.Margin = new System.Windows.Forms.Padding(1);
            this.lblSum16.Name = "lblSum16";
            this.lblSum16.Size = new System.Drawing.Size(0, 0);
            this.lblSum16.TabIndex = 31;
            // 
            // grdLastNTOs
            // 
            this.tlpSummaries.SetColumnSpan(this.grdLastNTOs, 4);
            this.grdLastNTOs.CalcManager = this.calcManager;
            this.grdLastNTOs.DataSource = this.tOValueHistoricalSalesVOBindingSource;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdLastNTOs.DisplayLayout.Appearance = appearance11;
            this.grdLastNTOs.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            band1.CardSettings.AutoFit = true;
            band1.CardSettings.CaptionField = "DateString";
            band1.CardSettings.CardScrollbars = Infragistics.Win.UltraWinGrid.CardScrollbars.None;
            band1.CardView = true;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn1.Header.VisiblePosition = 1;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn2.Header.VisiblePosition = 0;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Hidden = true;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Hidden = true;
            ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Hidden = true;
            ultraGridColumn6.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Format = "P2";
            band1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7});
            this.grdLastNTOs.DisplayLayout.BandsSerializer.Add(band1);
            this.grdLastNTOs.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdLastNTOs.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance12.BorderColor = System.Drawing.SystemColors.Window;
            this.grdLastNTOs.DisplayLayout.GroupByBox.Appearance = appearance12;
            appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdLastNTOs.DisplayLayout.GroupByBox.BandLabelAppearance = appearance13;
            this.grdLastNTOs.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance14.BackColor2 = System.Drawing.SystemColors.Control;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdLastNTOs.DisplayLayout.GroupByBox.PromptAppearance = appearance14;
            this.grdLastNTOs.DisplayLayout.MaxColScrollRegions = 1;
            this.grdLastNTOs.DisplayLayout.MaxRowScrollRegions = 1;
            appearance15.BackColor = System.Drawing.SystemColors.Window;
            appearance15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdLastNTOs.DisplayLayout.Override.ActiveCellAppearance = appearance15;
            appearance16.BackColor = System.Drawing.SystemColors.Highlight;
            appearance16.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdLastNTOs.DisplayLayout.Override.ActiveRowAppearance = appearance16;
            this.grdLastNTOs.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdLastNTOs.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdLastNTOs.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdLastNTOs.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdLastNTOs.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdLastNTOs.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdLastNTOs.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            this.grdLastNTOs.DisplayLayout.Override.CardAreaAppearance = appearance17;
            appearance18.BorderColor = System.Drawing.Color.Silver;
            appearance18.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdLastNTOs.DisplayLayout.Override.CellAppearance = appearance18;
            this.grdLastNTOs.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdLastNTOs.DisplayLayout.Override.CellPadding = 0;
            appearance19.BackColor = System.Drawing.SystemColors.Control;
            appearance19.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance19.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance19.BorderColor = System.Drawing.SystemColors.Window;
            this.grdLastNTOs.DisplayLayout.Override.GroupByRowAppearance = appearance19;
            appearance20.TextHAlignAsString = "Left";
            this.grdLastNTOs.DisplayLayout.Override.HeaderAppearance = appearance20;
            this.grdLastNTOs.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            appearance21.BorderColor = System.Drawing.Color.Silver;
            this.grdLastNTOs.DisplayLayout.Override.RowAppearance = appearance21;
            this.grdLastNTOs.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdLastNTOs.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdLastNTOs.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdLastNTOs.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdLastNTOs.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            appearance22.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdLastNTOs.DisplayLayout.Override.TemplateAddRowAppearance = appearance22;
            this.grdLastNTOs.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdLastNTOs.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdLastNTOs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdLastNTOs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.grdLastNTOs.Location = new System.Drawing.Point(3, 11);
            this.grdLastNTOs.Name = "grdLastNTOs";
            this.grdLastNTOs.Size = new System.Drawing.Size(944, 126);
            this.grdLastNTOs.TabIndex = 30;
            this.grdLastNTOs.Text = "ultraGrid1";
            this.grdLastNTOs.Visible = false;
            // 
            // calcManager
            // 
            this.calcManager.ContainingControl = this;
            this.calcManager.NamedReferences.AddRange(new object[] {
            new Infragistics.Win.UltraWinCalcManager.NamedReference("NR_SubSum", "sum( [//grdMain/ToValuesInGroups/Products/SubSum] )", null, null),
            new Infragistics.Win.UltraWinCalcManager.NamedReference("NR_ProfileValue", "0", null, null),
            new Infragistics.Win.UltraWinCalcManager.NamedReference("NR_GlobalDiscount", "", null, null)});
            this.calcManager.CalculationsCompleted += new System.EventHandler(this.calcManager_CalculationsCompleted);
            this.calcManager.FormulaSyntaxError += new Infragistics.Win.UltraWinCalcManager.FormulaSyntaxErrorEventHandler(this.calcManager_FormulaSyntaxError);
            // 
            // tOValueHistoricalSalesVOBindingSource
            // 
            this.tOValueHistoricalSalesVOBindingSource.DataSource = typeof(welvolor.dalnetix.Core.Values.TransferOrder.TOValueHistoricalSalesVO);
            // 
            // panHeaderBody
            // 
            this.panHeaderBody.AutoSize = false;
            this.panHeaderBody.Controls.Add(this.tlpSummaries);
            this.panHeaderBody.Controls.Add(this.panTop);
            this.panHeaderBody.Controls.Add(this.panHeader);
            this.panHeaderBody.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeaderBody.Location = new System.Drawing.Point(0, 0);
            this.panHeaderBody.Name = "panHeaderBody";
            this.panHeaderBody.Size = new System.Drawing.Size(950, 412);
            this.panHeaderBody.TabIndex = 17;
            // 
            // panHeader
            // 
            this.panHeader.AutoSize = false;
            this.panHeader.Click += new System.EventHandler(this.ultraSplitter1_Click);
            this.panHeader.BackColor = System.Drawing.Color.Transparent;
            this.panHeader.Controls.Add(this.lblTemplateHeader);
            this.panHeader.Controls.Add(this.lblTONumber);
            this.panHeader.Controls.Add(this.lblStateValue);
            this.panHeader.Controls.Add(this.lblTOState);
            this.panHeader.Controls.Add(this.lblToNum);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(950, 22);
            this.panHeader.TabIndex = 21;
            // 
            // lblTemplateHeader
            // 
            appearance23.TextHAlignAsString = "Center";
            appearance23.TextVAlignAsString = "Middle";
            this.lblTemplateHeader.Appearance = appearance23;
            this.lblTemplateHeader.AutoSize = true;
            this.lblTemplateHeader.Click += new System.EventHandler(this.ultraSplitter1_Click);
            this.lblTemplateHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTemplateHeader.Location = new System.Drawing.Point(68, 0);
            this.lblTemplateHeader.Margin = new System.Windows.Forms.Padding(5);
            this.lblTemplateHeader.Name = "lblTemplateHeader";
            this.lblTemplateHeader.Size = new System.Drawing.Size(818, 22);
            this.lblTemplateHeader.TabIndex = 23;
            this.lblTemplateHeader.Text = "Selected template:";
            // 
            // lblTONumber
            // 
            appearance24.TextVAlignAsString = "Middle";
            this.lblTONumber.Appearance = appearance24;
            this.lblTONumber.AutoSize = true;
            this.lblTONumber.Click += new System.EventHandler(this.ultraSplitter1_Click);
            this.lblTONumber.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblTONumber.Location = new System.Drawing.Point(886, 0);
            this.lblTONumber.Margin = new System.Windows.Forms.Padding(5);
            this.lblTONumber.Name = "lblTONumber";
            this.lblTONumber.Size = new System.Drawing.Size(64, 22);
            this.lblTONumber.TabIndex = 22;
            this.lblTONumber.Text = "TO number:";
            // 
            // lblStateValue
            // 
            this.lblStateValue.Appearance = appearance24;
            this.lblStateValue.AutoSize = true;
            this.lblStateValue.Click += new System.EventHandler(this.ultraSplitter1_Click);
            this.lblStateValue.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblStateValue.Location = new System.Drawing.Point(68, 0);
            this.lblStateValue.Margin = new System.Windows.Forms.Padding(5);
            this.lblStateValue.Name = "lblStateValue";
            this.lblStateValue.Size = new System.Drawing.Size(0, 22);
            this.lblStateValue.TabIndex = 21;
            // 
            // lblTOState
            // 
            appearance25.TextVAlignAsString = "Middle";
            this.lblTOState.Appearance = appearance25;
            this.lblTOState.AutoSize = true;
            this.lblTOState.Click += new System.EventHandler(this.ultraSplitter1_Click);
            this.lblTOState.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTOState.Location = new System.Drawing.Point(0, 0);
            this.lblTOState.Margin = new System.Windows.Forms.Padding(5);
            this.lblTOState.Name = "lblTOState";
            this.lblTOState.Size = new System.Drawing.Size(68, 22);
            this.lblTOState.TabIndex = 20;
            this.lblTOState.Text = "Actual State:";
            // 
            // lblToNum
            // 
            appearance26.FontData.BoldAsString = "True";
            appearance26.FontData.SizeInPoints = 12F;
            appearance26.TextHAlignAsString = "Center";
            this.lblToNum.Appearance = appearance26;
            this.lblToNum.AutoSize = true;
            this.lblToNum.Click += new System.EventHandler(this.ultraSplitter1_Click);
            this.lblToNum.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblToNum.Location = new System.Drawing.Point(950, 0);
            this.lblToNum.Margin = new System.Windows.Forms.Padding(5);
            this.lblToNum.Name = "lblToNum";
            this.lblToNum.Size = new System.Drawing.Size(0, 22);
            this.lblToNum.TabIndex = 19;
            // 
            // panBody
            // 
            this.panBody.Controls.Add(this.panBody_Fill_Panel);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Left);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Right);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Bottom);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Top);
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 425);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(950, 139);
            this.panBody.TabIndex = 2;
            // 
            // panBody_Fill_Panel
            // 
            this.panBody_Fill_Panel.Controls.Add(this.grdMain);
            this.panBody_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.panBody_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.panBody_Fill_Panel.Name = "panBody_Fill_Panel";
            this.panBody_Fill_Panel.Size = new System.Drawing.Size(950, 116);
            this.panBody_Fill_Panel.TabIndex = 0;
            // 
            // grdMain
            // 
            this.grdMain.CalcManager = this.calcManager;
            this.grdMain.DataSource = this.bsTOvalueForGrid;
            appearance27.BackColor = System.Drawing.SystemColors.Window;
            appearance27.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdMain.DisplayLayout.Appearance = appearance27;
            this.grdMain.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            band2.ColHeadersVisible = false;
            ultraGridColumn8.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn8.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            ultraGridColumn8.Header.VisiblePosition = 0;
            ultraGridColumn8.Width = 929;
            ultraGridColumn9.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn9.Header.VisiblePosition = 1;
            ultraGridColumn10.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn10.Header.VisiblePosition = 2;
            ultraGridColumn11.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn11.Header.VisiblePosition = 3;
            band2.Columns.AddRange(new object[] {
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11});
            band2.Header.Caption = "Transfer orders";
            band2.Header.Enabled = false;
            ultraGridColumn12.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn12.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn12.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn12.Header.VisiblePosition = 0;
            ultraGridColumn12.TabStop = false;
            ultraGridColumn12.Width = 35;
            ultraGridColumn13.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn13.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn13.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn13.Header.VisiblePosition = 1;
            ultraGridColumn13.TabStop = false;
            ultraGridColumn13.Width = 250;
            ultraGridColumn14.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn14.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn14.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn14.Header.VisiblePosition = 2;
            ultraGridColumn14.Hidden = true;
            ultraGridColumn14.TabStop = false;
            ultraGridColumn14.Width = 35;
            ultraGridColumn15.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn15.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn15.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            appearance28.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn15.FilterCellAppearance = appearance28;
            ultraGridColumn15.Format = "0.00";
            ultraGridColumn15.Header.VisiblePosition = 15;
            ultraGridColumn15.TabStop = false;
            ultraGridColumn15.Width = 35;
            ultraGridColumn16.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            appearance29.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn16.CellAppearance = appearance29;
            ultraGridColumn16.Header.VisiblePosition = 5;
            ultraGridColumn16.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.IntegerNonNegative;
            ultraGridColumn16.Width = 35;
            ultraGridColumn19.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            appearance30.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn19.CellAppearance = appearance30;
            ultraGridColumn19.Header.VisiblePosition = 14;
            ultraGridColumn19.ProportionalResize = true;
            ultraGridColumn19.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.IntegerNonNegative;
            ultraGridColumn19.Width = 35;
            ultraGridColumn21.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn21.Formula = "[Pieces]+[FreePieces]";
            ultraGridColumn21.Header.VisiblePosition = 42;
            ultraGridColumn21.Width = 35;
            ultraGridColumn22.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn22.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn22.Header.VisiblePosition = 9;
            ultraGridColumn22.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            131072});
            ultraGridColumn22.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Double;
            ultraGridColumn22.TabStop = false;
            ultraGridColumn22.Width = 35;
            ultraGridColumn22.Format = "0.00";
            ultraGridColumn23.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            appearance31.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn23.CellAppearance = appearance31;
            ultraGridColumn23.Header.VisiblePosition = 10;
            ultraGridColumn23.MaxValue = new decimal(new int[] {
            9999,
            0,
            0,
            131072});
            ultraGridColumn23.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DoublePositive;
            ultraGridColumn23.Width = 35;
            ultraGridColumn23.Format = "0.00";
            ultraGridColumn24.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn24.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn24.Formula = "round((([FidelDiscount]/100) *  [Pieces]),0,0)";
            ultraGridColumn24.Header.VisiblePosition = 17;
            ultraGridColumn24.TabStop = false;
            ultraGridColumn24.Width = 35;
            ultraGridColumn25.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn25.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn25.Format = "N2";
            ultraGridColumn25.Formula = "[Price]* ([FreePieces] +  [Pieces] * [Discount]/100) + [CashDiscount]";
            ultraGridColumn25.Header.VisiblePosition = 19;
            ultraGridColumn25.TabStop = false;
            ultraGridColumn25.Width = 35;
            ultraGridColumn26.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn26.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn26.Format = "N2";
            ultraGridColumn26.Formula = "[Price] * ((1-[Discount]/100)*[Pieces] - round((([FidelDiscount]/100) *  [Pieces]),0,0)) - [CashDiscount]";
            ultraGridColumn26.Header.VisiblePosition = 30;
            ultraGridColumn26.TabStop = false;
            ultraGridColumn26.Width = 35;
            ultraGridColumn27.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn27.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn27.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn27.Header.VisiblePosition = 12;
            ultraGridColumn27.Hidden = true;
            ultraGridColumn27.TabStop = false;
            ultraGridColumn27.Width = 35;
            ultraGridColumn28.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn28.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn28.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn28.Format = "N2";
            ultraGridColumn28.Formula = "[Price] *  [Pieces]";
            ultraGridColumn28.Header.VisiblePosition = 16;
            ultraGridColumn28.TabStop = false;
            ultraGridColumn28.Width = 35;
            ultraGridColumn29.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn29.Header.VisiblePosition = 13;
            ultraGridColumn29.Hidden = true;
            ultraGridColumn29.Width = 35;
            ultraGridColumn30.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn30.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn30.Header.VisiblePosition = 40;
            ultraGridColumn30.TabStop = false;
            ultraGridColumn30.Width = 35;
            ultraGridColumn31.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn31.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn31.Format = "N2";
            ultraGridColumn31.Header.VisiblePosition = 3;
            ultraGridColumn31.Hidden = true;
            ultraGridColumn31.Width = 35;
            ultraGridColumn32.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn32.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn32.Format = "N2";
            ultraGridColumn32.Header.VisiblePosition = 4;
            ultraGridColumn32.Hidden = true;
            ultraGridColumn32.Width = 35;
            ultraGridColumn33.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            appearance32.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn33.CellAppearance = appearance32;
            ultraGridColumn33.Format = "N2";
            ultraGridColumn33.Header.VisiblePosition = 18;
            ultraGridColumn33.Width = 35;
            ultraGridColumn34.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn34.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn34.Format = "N2";
            ultraGridColumn34.Header.VisiblePosition = 20;
            ultraGridColumn34.Width = 35;
            ultraGridColumn35.Header.VisiblePosition = 21;
            ultraGridColumn36.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn36.Format = "N2";
            ultraGridColumn36.Header.VisiblePosition = 22;
            ultraGridColumn36.Width = 35;
            ultraGridColumn37.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn37.Header.VisiblePosition = 23;
            ultraGridColumn37.Width = 35;
            ultraGridColumn38.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn38.Header.VisiblePosition = 24;
            ultraGridColumn38.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown;
            ultraGridColumn39.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn39.Header.VisiblePosition = 25;
            ultraGridColumn39.Width = 35;
            ultraGridColumn40.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn40.Header.VisiblePosition = 26;
            ultraGridColumn40.Width = 35;
            ultraGridColumn41.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn41.Format = "N2";
            ultraGridColumn41.Header.VisiblePosition = 27;
            ultraGridColumn41.Width = 35;
            ultraGridColumn42.Format = "N2";
            ultraGridColumn42.Header.VisiblePosition = 28;
            ultraGridColumn42.Width = 35;
            ultraGridColumn43.Header.VisiblePosition = 29;
            ultraGridColumn43.Width = 35;
            ultraGridColumn44.Header.VisiblePosition = 31;
            ultraGridColumn45.Header.VisiblePosition = 34;
            ultraGridColumn46.Header.VisiblePosition = 32;
            ultraGridColumn46.Width = 45;
            ultraGridColumn47.Header.VisiblePosition = 35;
            ultraGridColumn47.Width = 25;
            ultraGridColumn48.Header.VisiblePosition = 33;
            ultraGridColumn49.Header.VisiblePosition = 36;
            ultraGridColumn49.Width = 12;
            ultraGridColumn50.Header.VisiblePosition = 41;
            ultraGridColumn50.Width = 12;
            ultraGridColumn51.Header.VisiblePosition = 43;
            ultraGridColumn51.Width = 12;
            ultraGridColumn52.Header.VisiblePosition = 37;
            ultraGridColumn52.Width = 45;
            ultraGridColumn53.Header.VisiblePosition = 38;
            ultraGridColumn53.Width = 20;
            ultraGridColumn54.Header.VisiblePosition = 39;
            ultraGridColumn54.Width = 45;
            ultraGridColumn55.Header.VisiblePosition = 40;
            ultraGridColumn55.Width = 45;
            ultraGridColumn56.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn56.Header.VisiblePosition = 41;
            ultraGridColumn56.Width = 45;
            ultraGridColumn161.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn161.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn161.Format = "N2";
            ultraGridColumn161.Formula = "[pieces] * [price] * (1 -  ([discount]/100) )";
            ultraGridColumn161.Header.VisiblePosition = 39;
            ultraGridColumn161.TabStop = false;
            ultraGridColumn161.Width = 35;
            ultraGridColumn162.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn162.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn162.Format = "N2";
            ultraGridColumn162.Formula = "[returnpieces] * [price]";
            ultraGridColumn162.Header.VisiblePosition = 6;
            ultraGridColumn162.Hidden = true;
            ultraGridColumn162.TabStop = false;
            ultraGridColumn162.Width = 35;
            ultraGridColumn163.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn163.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn163.Format = "N2";
            ultraGridColumn163.Formula = "[AveragePrice] * [ReturnPieces]";
            ultraGridColumn163.Header.VisiblePosition = 7;
            ultraGridColumn163.Hidden = true;
            ultraGridColumn163.TabStop = false;
            ultraGridColumn163.Width = 35;
            ultraGridColumn164.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn164.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn164.Format = "";
            ultraGridColumn164.Formula = "round((([FidelDiscount] /100)* [ReturnPieces]),0,0)";
            ultraGridColumn164.Header.VisiblePosition = 11;
            ultraGridColumn164.Hidden = true;
            ultraGridColumn164.TabStop = false;
            ultraGridColumn164.Width = 35;
            ultraGridColumn165.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn165.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn165.Format = "N2";
            ultraGridColumn165.Formula = "[LastButOnePrice] * [ReturnPieces]";
            ultraGridColumn165.Header.VisiblePosition = 8;
            ultraGridColumn165.Hidden = true;
            ultraGridColumn165.TabStop = false;
            ultraGridColumn165.Width = 35;
            ultraGridColumn166.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn166.Format = "N2";
            ultraGridColumn166.Formula = "[CostPrice] *  [Pieces]";
            ultraGridColumn166.Header.VisiblePosition = 44;
            band3.Columns.AddRange(new object[] {
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn19,
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25,
            ultraGridColumn26,
            ultraGridColumn27,
            ultraGridColumn28,
            ultraGridColumn29,
            ultraGridColumn30,
            ultraGridColumn31,
            ultraGridColumn32,
            ultraGridColumn33,
            ultraGridColumn34,
            ultraGridColumn35,
            ultraGridColumn36,
            ultraGridColumn37,
            ultraGridColumn38,
            ultraGridColumn39,
            ultraGridColumn40,
            ultraGridColumn41,
            ultraGridColumn42,
            ultraGridColumn43,
            ultraGridColumn44,
            ultraGridColumn45,
            ultraGridColumn46,
            ultraGridColumn47,
            ultraGridColumn48,
            ultraGridColumn49,
            ultraGridColumn50,
            ultraGridColumn51,
            ultraGridColumn52,
            ultraGridColumn53,
            ultraGridColumn54,
            ultraGridColumn55,
            ultraGridColumn56,
            ultraGridColumn161,
            ultraGridColumn162,
            ultraGridColumn163,
            ultraGridColumn164,
            ultraGridColumn165,
            ultraGridColumn166});
            appearance33.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            appearance33.BackColor2 = System.Drawing.Color.Blue;
            appearance33.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            band3.Header.Appearance = appearance33;
            band3.RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.ColumnLayout;
            band3.SummaryFooterCaption = "";
            ultraGridColumn180.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn180.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn180.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn180.Header.VisiblePosition = 0;
            ultraGridColumn180.Width = 14;
            ultraGridColumn181.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn181.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn181.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn181.Header.VisiblePosition = 1;
            ultraGridColumn181.Width = 14;
            ultraGridColumn182.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn182.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn182.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn182.Header.VisiblePosition = 2;
            ultraGridColumn182.Hidden = true;
            ultraGridColumn182.Width = 50;
            ultraGridColumn183.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn183.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn183.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn183.Format = "0.00";
            ultraGridColumn183.Header.VisiblePosition = 3;
            ultraGridColumn183.Width = 14;
            ultraGridColumn184.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn184.Header.VisiblePosition = 4;
            ultraGridColumn184.Hidden = true;
            ultraGridColumn184.Width = 48;
            ultraGridColumn185.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            appearance34.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn185.CellAppearance = appearance34;
            appearance35.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn185.FilterCellAppearance = appearance35;
            ultraGridColumn185.Header.VisiblePosition = 6;
            ultraGridColumn185.Width = 14;
            ultraGridColumn186.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn186.Header.VisiblePosition = 7;
            ultraGridColumn186.Width = 14;
            ultraGridColumn187.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn187.Header.VisiblePosition = 8;
            ultraGridColumn187.Hidden = true;
            ultraGridColumn187.Width = 44;
            ultraGridColumn188.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn188.Header.VisiblePosition = 9;
            ultraGridColumn188.Hidden = true;
            ultraGridColumn188.Width = 22;
            ultraGridColumn189.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn189.Header.VisiblePosition = 11;
            ultraGridColumn189.Hidden = true;
            ultraGridColumn189.Width = 76;
            ultraGridColumn190.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn190.Header.VisiblePosition = 13;
            ultraGridColumn190.Hidden = true;
            ultraGridColumn190.Width = 44;
            ultraGridColumn191.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn191.Header.VisiblePosition = 14;
            ultraGridColumn191.Hidden = true;
            ultraGridColumn191.Width = 42;
            ultraGridColumn192.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn192.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn192.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn192.Header.VisiblePosition = 5;
            ultraGridColumn192.Width = 14;
            ultraGridColumn193.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn193.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn193.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn193.Formula = "[Price] *  [Pieces]";
            ultraGridColumn193.Header.VisiblePosition = 10;
            ultraGridColumn193.Width = 14;
            ultraGridColumn194.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn194.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            ultraGridColumn194.Header.VisiblePosition = 12;
            ultraGridColumn194.Hidden = true;
            ultraGridColumn194.Width = 50;
            ultraGridColumn195.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn195.Header.VisiblePosition = 15;
            ultraGridColumn195.Width = 14;
            ultraGridColumn196.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn196.Header.VisiblePosition = 16;
            ultraGridColumn196.Hidden = true;
            ultraGridColumn196.Width = 46;
            ultraGridColumn197.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn197.Header.VisiblePosition = 17;
            ultraGridColumn197.Hidden = true;
            ultraGridColumn197.Width = 60;
            ultraGridColumn198.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn198.Header.VisiblePosition = 18;
            ultraGridColumn198.Hidden = true;
            ultraGridColumn198.Width = 45;
            ultraGridColumn199.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn199.Header.VisiblePosition = 19;
            ultraGridColumn199.Hidden = true;
            ultraGridColumn199.Width = 47;
            ultraGridColumn200.Header.VisiblePosition = 20;
            ultraGridColumn200.Width = 67;
            ultraGridColumn201.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn201.Header.VisiblePosition = 21;
            ultraGridColumn201.Width = 14;
            ultraGridColumn202.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn202.Header.VisiblePosition = 22;
            ultraGridColumn202.Width = 18;
            ultraGridColumn203.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn203.Header.VisiblePosition = 23;
            ultraGridColumn203.Width = 14;
            ultraGridColumn204.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn204.Header.VisiblePosition = 24;
            ultraGridColumn204.Width = 24;
            ultraGridColumn205.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn205.Header.VisiblePosition = 25;
            ultraGridColumn205.Width = 26;
            ultraGridColumn206.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn206.Header.VisiblePosition = 26;
            ultraGridColumn206.Width = 41;
            ultraGridColumn207.Header.VisiblePosition = 27;
            ultraGridColumn207.Width = 36;
            ultraGridColumn208.Header.VisiblePosition = 28;
            ultraGridColumn208.Width = 30;
            ultraGridColumn209.Header.VisiblePosition = 29;
            ultraGridColumn209.Width = 24;
            ultraGridColumn210.Header.VisiblePosition = 30;
            ultraGridColumn210.Width = 21;
            ultraGridColumn211.Header.VisiblePosition = 31;
            ultraGridColumn211.Width = 38;
            ultraGridColumn212.Header.VisiblePosition = 33;
            ultraGridColumn212.Width = 23;
            ultraGridColumn213.Header.VisiblePosition = 32;
            ultraGridColumn213.Width = 68;
            ultraGridColumn214.Header.VisiblePosition = 34;
            ultraGridColumn214.Width = 23;
            ultraGridColumn215.Header.VisiblePosition = 35;
            ultraGridColumn215.Width = 23;
            ultraGridColumn216.Header.VisiblePosition = 36;
            ultraGridColumn216.Width = 23;
            ultraGridColumn217.Header.VisiblePosition = 37;
            ultraGridColumn217.Width = 106;
            ultraGridColumn218.Header.VisiblePosition = 38;
            ultraGridColumn218.Width = 162;
            ultraGridColumn219.Header.VisiblePosition = 39;
            ultraGridColumn219.Width = 162;
            ultraGridColumn220.Header.VisiblePosition = 40;
            ultraGridColumn220.Width = 162;
            ultraGridColumn221.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn221.Header.VisiblePosition = 41;
            ultraGridColumn221.Width = 162;
            band4.Columns.AddRange(new object[] {
            ultraGridColumn180,
            ultraGridColumn181,
            ultraGridColumn182,
            ultraGridColumn183,
            ultraGridColumn184,
            ultraGridColumn185,
            ultraGridColumn186,
            ultraGridColumn187,
            ultraGridColumn188,
            ultraGridColumn189,
            ultraGridColumn190,
            ultraGridColumn191,
            ultraGridColumn192,
            ultraGridColumn193,
            ultraGridColumn194,
            ultraGridColumn195,
            ultraGridColumn196,
            ultraGridColumn197,
            ultraGridColumn198,
            ultraGridColumn199,
            ultraGridColumn200,
            ultraGridColumn201,
            ultraGridColumn202,
            ultraGridColumn203,
            ultraGridColumn204,
            ultraGridColumn205,
            ultraGridColumn206,
            ultraGridColumn207,
            ultraGridColumn208,
            ultraGridColumn209,
            ultraGridColumn210,
            ultraGridColumn211,
            ultraGridColumn212,
            ultraGridColumn213,
            ultraGridColumn214,
            ultraGridColumn215,
            ultraGridColumn216,
            ultraGridColumn217,
            ultraGridColumn218,
            ultraGridColumn219,
            ultraGridColumn220,
            ultraGridColumn221});
            appearance36.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            appearance36.BackColor2 = System.Drawing.Color.Lime;
            appearance36.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            band4.Header.Appearance = appearance36;
            band4.HeaderVisible = true;
            band4.SummaryFooterCaption = "";
            ultraGridColumn222.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn222.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn222.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn222.Header.VisiblePosition = 0;
            ultraGridColumn222.Width = 14;
            ultraGridColumn223.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn223.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn223.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn223.Header.VisiblePosition = 1;
            ultraGridColumn223.Width = 14;
            ultraGridColumn224.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn224.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn224.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn224.Header.VisiblePosition = 2;
            ultraGridColumn224.Hidden = true;
            ultraGridColumn224.Width = 92;
            ultraGridColumn225.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn225.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn225.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn225.Format = "0.00";
            ultraGridColumn225.Header.VisiblePosition = 3;
            ultraGridColumn225.Hidden = true;
            ultraGridColumn225.Width = 183;
            ultraGridColumn226.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn226.Header.VisiblePosition = 4;
            ultraGridColumn226.Width = 14;
            ultraGridColumn227.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            appearance37.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn227.CellAppearance = appearance37;
            appearance38.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            ultraGridColumn227.FilterCellAppearance = appearance38;
            ultraGridColumn227.Header.VisiblePosition = 5;
            ultraGridColumn227.Width = 14;
            ultraGridColumn228.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn228.Header.VisiblePosition = 6;
            ultraGridColumn228.Width = 14;
            ultraGridColumn229.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn229.Header.VisiblePosition = 7;
            ultraGridColumn229.Width = 14;
            ultraGridColumn230.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn230.Header.VisiblePosition = 8;
            ultraGridColumn230.Width = 14;
            ultraGridColumn231.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn231.Header.VisiblePosition = 11;
            ultraGridColumn231.Width = 14;
            ultraGridColumn232.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn232.Header.VisiblePosition = 13;
            ultraGridColumn232.Width = 14;
            ultraGridColumn233.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn233.Header.VisiblePosition = 14;
            ultraGridColumn233.Width = 14;
            ultraGridColumn234.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn234.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn234.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn234.Header.VisiblePosition = 9;
            ultraGridColumn234.Hidden = true;
            ultraGridColumn234.Width = 121;
            ultraGridColumn235.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn235.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn235.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            ultraGridColumn235.Formula = "[Pieces] / 100 * sum( [../../products/subsum] )";
            ultraGridColumn235.Header.VisiblePosition = 10;
            ultraGridColumn235.Width = 14;
            ultraGridColumn236.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn236.Header.VisiblePosition = 12;
            ultraGridColumn236.Hidden = true;
            ultraGridColumn236.Width = 67;
            ultraGridColumn237.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn237.Header.VisiblePosition = 15;
            ultraGridColumn237.Width = 14;
            ultraGridColumn238.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn238.Header.VisiblePosition = 16;
            ultraGridColumn238.Width = 14;
            ultraGridColumn239.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn239.Header.VisiblePosition = 17;
            ultraGridColumn239.Width = 14;
            ultraGridColumn240.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn240.Header.VisiblePosition = 18;
            ultraGridColumn240.Width = 14;
            ultraGridColumn241.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn241.Header.VisiblePosition = 19;
            ultraGridColumn241.Width = 14;
            ultraGridColumn242.Header.VisiblePosition = 20;
            ultraGridColumn242.Width = 38;
            ultraGridColumn243.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn243.Header.VisiblePosition = 21;
            ultraGridColumn243.Width = 14;
            ultraGridColumn244.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn244.Header.VisiblePosition = 22;
            ultraGridColumn244.Width = 14;
            ultraGridColumn245.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn245.Header.VisiblePosition = 23;
            ultraGridColumn245.Width = 14;
            ultraGridColumn246.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn246.Header.VisiblePosition = 24;
            ultraGridColumn246.Width = 19;
            ultraGridColumn247.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn247.Header.VisiblePosition = 25;
            ultraGridColumn247.Width = 17;
            ultraGridColumn248.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            ultraGridColumn248.Header.VisiblePosition = 26;
            ultraGridColumn248.Width = 33;
            ultraGridColumn249.Header.VisiblePosition = 27;
            ultraGridColumn249.Width = 25;
            ultraGridColumn250.Header.VisiblePosition = 28;
            ultraGridColumn250.Width = 21;
            ultraGridColumn251.Header.VisiblePosition = 29;
            ultraGridColumn251.Width = 20;
            ultraGridColumn252.Header.VisiblePosition = 30;
            ultraGridColumn252.Width = 22;
            ultraGridColumn253.Header.VisiblePosition = 31;
            ultraGridColumn253.Width = 33;
            ultraGridColumn254.Header.VisiblePosition = 33;
            ultraGridColumn254.Width = 20;
            ultraGridColumn255.Header.VisiblePosition = 32;
            ultraGridColumn255.Width = 59;
            ultraGridColumn256.Header.VisiblePosition = 34;
            ultraGridColumn256.Width = 23;
            ultraGridColumn257.Header.VisiblePosition = 35;
            ultraGridColumn257.Width = 23;
            ultraGridColumn258.Header.VisiblePosition = 36;
            ultraGridColumn258.Width = 23;
            ultraGridColumn259.Header.VisiblePosition = 37;
            ultraGridColumn259.Width = 95;
            ultraGridColumn260.Header.VisiblePosition = 38;
            ultraGridColumn260.Width = 158;
            ultraGridColumn261.Header.VisiblePosition = 39;
            ultraGridColumn261.Width = 158;
            ultraGridColumn262.Header.VisiblePosition = 40;
            ultraGridColumn262.Width = 158;
            ultraGridColumn263.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn263.Header.VisiblePosition = 41;
            ultraGridColumn263.Width = 158;
            band5.Columns.AddRange(new object[] {
            ultraGridColumn222,
            ultraGridColumn223,
            ultraGridColumn224,
            ultraGridColumn225,
            ultraGridColumn226,
            ultraGridColumn227,
            ultraGridColumn228,
            ultraGridColumn229,
            ultraGridColumn230,
            ultraGridColumn231,
            ultraGridColumn232,
            ultraGridColumn233,
            ultraGridColumn234,
            ultraGridColumn235,
            ultraGridColumn236,
            ultraGridColumn237,
            ultraGridColumn238,
            ultraGridColumn239,
            ultraGridColumn240,
            ultraGridColumn241,
            ultraGridColumn242,
            ultraGridColumn243,
            ultraGridColumn244,
            ultraGridColumn245,
            ultraGridColumn246,
            ultraGridColumn247,
            ultraGridColumn248,
            ultraGridColumn249,
            ultraGridColumn250,
            ultraGridColumn251,
            ultraGridColumn252,
            ultraGridColumn253,
            ultraGridColumn254,
            ultraGridColumn255,
            ultraGridColumn256,
            ultraGridColumn257,
            ultraGridColumn258,
            ultraGridColumn259,
            ultraGridColumn260,
            ultraGridColumn261,
            ultraGridColumn262,
            ultraGridColumn263});
            appearance39.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            appearance39.BackColor2 = System.Drawing.Color.FromArgb(255, 128, 0);
            appearance39.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            band5.Header.Appearance = appearance39;
            band5.HeaderVisible = true;
            this.grdMain.DisplayLayout.BandsSerializer.Add(band2);
            this.grdMain.DisplayLayout.BandsSerializer.Add(band3);
            this.grdMain.DisplayLayout.BandsSerializer.Add(band4);
            this.grdMain.DisplayLayout.BandsSerializer.Add(band5);
            this.grdMain.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdMain.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance40.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance40.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance40.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance40.BorderColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.GroupByBox.Appearance = appearance40;
            appearance41.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdMain.DisplayLayout.GroupByBox.BandLabelAppearance = appearance41;
            this.grdMain.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance42.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance42.BackColor2 = System.Drawing.SystemColors.Control;
            appearance42.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance42.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdMain.DisplayLayout.GroupByBox.PromptAppearance = appearance42;
            this.grdMain.DisplayLayout.MaxColScrollRegions = 1;
            this.grdMain.DisplayLayout.MaxRowScrollRegions = 1;
            appearance43.BackColor = System.Drawing.SystemColors.Window;
            appearance43.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdMain.DisplayLayout.Override.ActiveCellAppearance = appearance43;
            appearance44.BackColor = System.Drawing.SystemColors.Highlight;
            appearance44.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdMain.DisplayLayout.Override.ActiveRowAppearance = appearance44;
            this.grdMain.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdMain.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdMain.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance45.BackColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.Override.CardAreaAppearance = appearance45;
            appearance46.BorderColor = System.Drawing.Color.Silver;
            appearance46.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdMain.DisplayLayout.Override.CellAppearance = appearance46;
            this.grdMain.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdMain.DisplayLayout.Override.CellPadding = 0;
            appearance47.BackColor = System.Drawing.SystemColors.Control;
            appearance47.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance47.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance47.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance47.BorderColor = System.Drawing.SystemColors.Window;
            this.grdMain.DisplayLayout.Override.GroupByRowAppearance = appearance47;
            appearance48.TextHAlignAsString = "Left";
            this.grdMain.DisplayLayout.Override.HeaderAppearance = appearance48;
            this.grdMain.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdMain.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance49.BackColor = System.Drawing.SystemColors.Window;
            appearance49.BorderColor = System.Drawing.Color.Silver;
            this.grdMain.DisplayLayout.Override.RowAppearance = appearance49;
            this.grdMain.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdMain.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdMain.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdMain.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdMain.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.TopFixed;
            this.grdMain.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Copy;
            appearance50.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdMain.DisplayLayout.Override.TemplateAddRowAppearance = appearance50;
            this.grdMain.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdMain.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grdMain.Location = new System.Drawing.Point(0, 0);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(950, 116);
            this.grdMain.TabIndex = 1;
            this.grdMain.TabStop = false;
            this.grdMain.Text = "ultraGrid1";
            this.grdMain.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdMain_AfterCellUpdate);
            this.grdMain.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdMain_InitializeRow);
            this.grdMain.AfterExitEditMode += new System.EventHandler(this.grdMain_AfterExitEditMode);
            this.grdMain.AfterRowActivate += new System.EventHandler(this.grdMain_AfterRowActivate);
            this.grdMain.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdMain_CellListSelect);
            this.grdMain.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grdMain_BeforeCellDeactivate);
            this.grdMain.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grdMain_BeforeCellUpdate);
            this.grdMain.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.grdMain_CellDataError);
            this.grdMain.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdMain_KeyPress);
            this.grdMain.DoubleClick += new System.EventHandler(this.grdMain_DoubleClick);
            this.grdMain.AfterEnterEditMode += new System.EventHandler(this.grdMain_AfterEnterEditMode);
            // 
            // bsTOvalueForGrid
            // 
            this.bsTOvalueForGrid.DataSource = typeof(TOdetailCTRL.ToValuesInGroups);
            // 
            // _panBody_Toolbars_Dock_Area_Left
            // 
            this._panBody_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panBody_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._panBody_Toolbars_Dock_Area_Left.Name = "_panBody_Toolbars_Dock_Area_Left";
            this._panBody_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 116);
            this._panBody_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this.panBody;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            ultraToolbar1.Text = "tlb_Data";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.TextOnRight;
            this.tbmMain.ToolbarModified += new Infragistics.Win.UltraWinToolbars.ToolbarModifiedEventHandler(this.tbmMain_ToolbarModified);
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _panBody_Toolbars_Dock_Area_Right
            // 
            this._panBody_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panBody_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(950, 23);
            this._panBody_Toolbars_Dock_Area_Right.Name = "_panBody_Toolbars_Dock_Area_Right";
            this._panBody_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 116);
            this._panBody_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _panBody_Toolbars_Dock_Area_Bottom
            // 
            this._panBody_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panBody_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 139);
            this._panBody_Toolbars_Dock_Area_Bottom.Name = "_panBody_Toolbars_Dock_Area_Bottom";
            this._panBody_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(950, 0);
            this._panBody_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _panBody_Toolbars_Dock_Area_Top
            // 
            this._panBody_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panBody_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panBody_Toolbars_Dock_Area_Top.Name = "_panBody_Toolbars_Dock_Area_Top";
            this._panBody_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(950, 23);
            this._panBody_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // ttManager
            // 
            this.ttManager.ContainingControl = this;
            // 
            // persInstQuickSelectorCTRL1
            // 
            this.persInstQuickSelectorCTRL1.FilterOnlyInTG = false;
            this.persInstQuickSelectorCTRL1.IGStyleSetName = "";
            this.persInstQuickSelectorCTRL1.InstitutionButtonVisible = true;
            this.persInstQuickSelectorCTRL1.Location = new System.Drawing.Point(0, 0);
            this.persInstQuickSelectorCTRL1.Name = "persInstQuickSelectorCTRL1";
            this.persInstQuickSelectorCTRL1.PersonButtonVisible = true;
            this.persInstQuickSelectorCTRL1.SearchAlsoInactive = false;
            this.persInstQuickSelectorCTRL1.SelectedItem = null;
            this.persInstQuickSelectorCTRL1.SelectorType = welvolor.dalnetix.Client.Win.App.Controls.PersInstQuickSelectorCTRL.QuickSelectorType.Person;
            this.persInstQuickSelectorCTRL1.Size = new System.Drawing.Size(287, 32);
            this.persInstQuickSelectorCTRL1.TabIndex = 0;
            // 
            // lblTOChannelType
            // 
            this.lblTOChannelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTOChannelType.AutoSize = true;
            this.lblTOChannelType.Location = new System.Drawing.Point(55, 706);
            this.lblTOChannelType.Margin = new System.Windows.Forms.Padding(5);
            this.lblTOChannelType.Name = "lblTOChannelType";
            this.lblTOChannelType.Size = new System.Drawing.Size(78, 14);
            this.lblTOChannelType.TabIndex = 58;
            this.lblTOChannelType.Text = "Channel Type:";
            // 
            // cmbChannelType
            // 
            this.cmbChannelType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbChannelType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbChannelType.Location = new System.Drawing.Point(140, 703);
            this.cmbChannelType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbChannelType.Name = "cmbChannelType";
            this.cmbChannelType.Size = new System.Drawing.Size(331, 21);
            this.cmbChannelType.TabIndex = 59;
            this.cmbChannelType.ValueChanged += new System.EventHandler(this.cmbChannelType_ValueChanged);
            // 
            // lblPlatformType
            // 
            this.lblPlatformType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPlatformType.AutoSize = true;
            this.lblPlatformType.Location = new System.Drawing.Point(55, 706);
            this.lblPlatformType.Margin = new System.Windows.Forms.Padding(5);
            this.lblPlatformType.Name = "lblPlatformType";
            this.lblPlatformType.Size = new System.Drawing.Size(78, 14);
            this.lblPlatformType.TabIndex = 58;
            this.lblPlatformType.Text = "Platform Type:";
            // 
            // cmbPlatformType
            // 
            this.cmbPlatformType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPlatformType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbPlatformType.Location = new System.Drawing.Point(140, 703);
            this.cmbPlatformType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbPlatformType.Name = "cmbPlatformType";
            this.cmbPlatformType.Size = new System.Drawing.Size(331, 21);
            this.cmbPlatformType.TabIndex = 59;
            this.cmbPlatformType.ValueChanged += new System.EventHandler(this.cmbPlatformType_ValueChanged);
            // 
            // lblSequenceLength
            // 
            this.lblSequenceLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSequenceLength.AutoSize = true;
            this.lblSequenceLength.Location = new System.Drawing.Point(55, 706);
            this.lblSequenceLength.Margin = new System.Windows.Forms.Padding(5);
            this.lblSequenceLength.Name = "lblSequenceLength";
            this.lblSequenceLength.Size = new System.Drawing.Size(78, 14);
            this.lblSequenceLength.TabIndex = 58;
            this.lblSequenceLength.Text = "Sequence length:";
            // 
            // lblSequenceLengthValue
            // 
            this.lblSequenceLengthValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSequenceLengthValue.AutoSize = true;
            this.lblSequenceLengthValue.Location = new System.Drawing.Point(140, 703);
            this.lblSequenceLengthValue.Margin = new System.Windows.Forms.Padding(5);
            this.lblSequenceLengthValue.Name = "lblSequenceLengthValue";
            this.lblSequenceLengthValue.Size = new System.Drawing.Size(78, 14);
            this.lblSequenceLengthValue.TabIndex = 58;
            this.lblSequenceLengthValue.Text = "1/1";
            // 
            // cmbSequenceLength
            // 
            this.cmbSequenceLength.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbSequenceLength.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbSequenceLength.Location = new System.Drawing.Point(140, 703);
            this.cmbSequenceLength.Margin = new System.Windows.Forms.Padding(2);
            this.cmbSequenceLength.Name = "cmbSequenceLength";
            this.cmbSequenceLength.Size = new System.Drawing.Size(331, 21);
            this.cmbSequenceLength.TabIndex = 59;
            this.cmbSequenceLength.ValueChanged += new System.EventHandler(this.cmbSequenceLength_ValueChanged);
            // 
            // TOdetailCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.panHeaderBody);
            this.Name = "TOdetailCTRL";
            this.Size = new System.Drawing.Size(950, 564);
            this.panInstitutionDetail.ResumeLayout(false);
            this.panTop.ResumeLayout(false);
            this.splitTop.Panel1.ResumeLayout(false);
            this.splitTop.Panel2.ResumeLayout(false);
            this.splitTop.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTop)).EndInit();
            this.splitTop.ResumeLayout(false);
            this.panLeft.ResumeLayout(false);
            this.tlpEditors.ResumeLayout(false);
            this.tlpEditors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPromoPackage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseWarehouse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWarehouse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDistributor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCollect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbMotivation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbIncident)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbParentTO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPaymentType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPayDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dteShipping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBillToAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teExternalID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSecondDistributor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbDistributorsEmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPharmacist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSecondDistrCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teDistributorCode)).EndInit();
            this.panGlobalDiscount.ResumeLayout(false);
            this.panGlobalDiscount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackGlobalDiscount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGlobalDiscountValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teNote2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPriority)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDeffered)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkNegativePlatform)).EndInit();
            this.tlpSummaries.ResumeLayout(false);
            this.tlpSummaries.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdLastNTOs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calcManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tOValueHistoricalSalesVOBindingSource)).EndInit();
            this.panHeaderBody.ResumeLayout(false);
            this.panHeader.ResumeLayout(false);
            this.panHeader.PerformLayout();
            this.panBody.ResumeLayout(false);
            this.panBody_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTOvalueForGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbChannelType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPlatformType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSequenceLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
