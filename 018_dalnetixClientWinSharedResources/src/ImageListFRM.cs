/*
 * A hidden WinForms form serves as a lazily created shared holder for four designer-built image
 * lists: a small and a large list in a base set, and the same pair in an extended set. The
 * Instance getter builds the form once and copies a configuration flag into UseExtendedImageLists.
 * That flag picks which set the list properties and the name lookups use. The image and icon
 * lookups fall back to the base set when the extended set lacks a key. GetIcon instead loads a
 * standalone embedded .ico named after an enum member.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TelsaVio.Config;

namespace dalnetix.Client.Win.SharedResources
{
    public class ImageListFRM : Form 
    {
        /// <summary>
        /// Set only by the Instance getter on its first read, so every later read returns the same
        /// form.
        /// </summary>
        private static ImageListFRM _instance;
        private IContainer components;
        private ImageList ilstBaseMainSmall;
        private ImageList ilstBaseMainLarge;
        private ImageList ilstExtendedSmall;
        private ImageList ilstExtendedLarge;

        public enum Icons
        {
            Pill,
            Institution,
            Home,
            Contract,
            TO,
            OrgUnit,
            ED,
            Search,
            Planner,
            WH,
            SD,
            Report,
            TM,
            TD,
            User,
            event_management,
            OrgStructure,
            MultiProfile,
            URList,
            Makler,
            G2N,
            Issue,
            Media,
            Messages,
            DocumentEdit,
            Financing,
            G2NIcon,
            coinProduct,
            adOrderByAssortment
        }

        public ImageListFRM()
        {
            InitializeComponent();
        }

        public static ImageListFRM Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ImageListFRM();
                    // The configuration value is copied only here, at first creation; any later
                    // switch has to go through the public setter.
                    _instance.UseExtendedImageLists = ClientWinCFG.UseExtendedImageLists;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Hidden from designer serialization so the designer never writes this runtime-chosen flag
        /// into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseExtendedImageLists { get; set; }

        public ImageList CommonImageListSmall
        {
            get { return UseExtendedImageLists ? ilstExtendedSmall : ilstBaseMainSmall; }
        }
        public ImageList CommonImageListLarge
        {
            get { return UseExtendedImageLists ? ilstExtendedLarge : ilstBaseMainLarge; }
        }

        /// <summary>
        /// Looks only in the active small list, with no fallback, and gives -1 for an unknown key.
        /// Indices differ between sets: "Home.png" is 99 in the extended list but 123 in the base
        /// list, so pair the result with CommonImageListSmall under the same setting.
        /// </summary>
        public int ilstGetIndexFromName(string pName)
        {
            if (UseExtendedImageLists)
            {
                return ilstExtendedSmall.Images.IndexOfKey(pName);
            }

            return ilstBaseMainSmall.Images.IndexOfKey(pName);
        }

        /// <summary>
        /// In extended mode a key missing there falls through to the base list. If the base list
        /// lacks it too, -1 becomes 0 and the first base image is returned rather than null.
        /// </summary>
        public Image ilstGetImageFromName(string pName)
        {
            if (UseExtendedImageLists)
            {
                if (ilstExtendedSmall.Images.IndexOfKey(pName) >= 0)
                {
                    int index = ilstExtendedSmall.Images.IndexOfKey(pName);
                    return ilstExtendedSmall.Images[index >= 0 ? index : 0];
                }
            }

            int i = ilstBaseMainSmall.Images.IndexOfKey(pName);
            return ilstBaseMainSmall.Images[i >= 0 ? i : 0];
        }

        /// <summary>
        /// The chosen image is redrawn onto a new 16x16 bitmap before conversion. There is no
        /// index-0 fallback here, so a key absent from the extended set must exist in the base
        /// list.
        /// </summary>
        public Icon ilstGetIconFromName(string pName)
        {
            if (UseExtendedImageLists && ilstExtendedSmall.Images.IndexOfKey(pName) >= 0)
            {
                Bitmap b = new Bitmap(16, 16);
                Graphics g = Graphics.FromImage(b);
                g.InterpolationMode = InterpolationMode.Low;
                g.DrawImage(ilstExtendedSmall.Images[ilstExtendedSmall.Images.IndexOfKey(pName)], 0, 0, 16, 16);
                g.Flush();
                return IconFromBitmap(b);
            }
            else
            {
                Bitmap b = new Bitmap(16, 16);
                Graphics g = Graphics.FromImage(b);
                g.InterpolationMode = InterpolationMode.Low;
                g.DrawImage(ilstBaseMainSmall.Images[ilstBaseMainSmall.Images.IndexOfKey(pName)], 0, 0, 16, 16);
                g.Flush();
                return IconFromBitmap(b);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Icon.FromHandle does not own the handle, so the clone is returned and DestroyIcon frees
        /// the handle in finally, even if cloning throws.
        /// </summary>
        private static Icon IconFromBitmap(Bitmap b)
        {
            IntPtr h = b.GetHicon();
            try
            {
                using (Icon tmp = Icon.FromHandle(h))
                {
                    return (Icon) tmp.Clone();
                }
            }
            finally
            {
                DestroyIcon(h);
            }
        }

        /// <summary>
        /// Unlike the small lookup, an unknown key yields null here, not a default image.
        /// </summary>
        public Image ilstLargeGetImageFromName(string pName)
        {
            if (UseExtendedImageLists && ilstExtendedLarge.Images.IndexOfKey(pName) != -1)
            {
                return ilstExtendedLarge.Images[ilstExtendedLarge.Images.IndexOfKey(pName)];
            }
            else
            {
                if (ilstBaseMainLarge.Images.IndexOfKey(pName) != -1)
                {
                    return ilstBaseMainLarge.Images[ilstBaseMainLarge.Images.IndexOfKey(pName)];
                }
                return null;
            }
        }

        public static Icon GetIcon(Icons pName)
        {
            // The resource name is built from the enum member name, e.g. Icons.Pill gives
            // "dalnetix.Client.Win.SharedResources.Icons.Pill.ico", so renaming a member changes
            // which embedded icon is loaded.
            return new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("dalnetix.Client.Win.SharedResources.Icons." + pName.ToString() + ".ico"));
        }

        /// <summary>
        /// The components container owns all four image lists, so disposing it disposes them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Key names are assigned by position over the images loaded from each resource stream, so
        /// the order must match the stored images. Where a key repeats, IndexOfKey finds the first
        /// match.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof (ImageListFRM));
            ilstBaseMainSmall = new ImageList(components);
            ilstBaseMainLarge = new ImageList(components);
            ilstExtendedSmall = new ImageList(components);
            ilstExtendedLarge = new ImageList(components);
            SuspendLayout();
            // 
            // ilstBaseMainSmall
            // 
            ilstBaseMainSmall.ColorDepth = ColorDepth.Depth32Bit;
            ilstBaseMainSmall.ImageStream = (ImageListStreamer) resources.GetObject("ilstBaseMainSmall.ImageStream");
            ilstBaseMainSmall.TransparentColor = System.Drawing.Color.Transparent;
            ilstBaseMainSmall.Images.SetKeyName(0, "Critical.png");
            ilstBaseMainSmall.Images.SetKeyName(1, "Find.png");
            ilstBaseMainSmall.Images.SetKeyName(2, "Node_doctor.png");
            ilstBaseMainSmall.Images.SetKeyName(3, "Node_hospital.png");
            ilstBaseMainSmall.Images.SetKeyName(4, "Node_institution.png");
            ilstBaseMainSmall.Images.SetKeyName(5, "Node_person.png");
            ilstBaseMainSmall.Images.SetKeyName(6, "Node_pharmacy.png");
            ilstBaseMainSmall.Images.SetKeyName(7, "Node_rep.png");
            ilstBaseMainSmall.Images.SetKeyName(8, "Node_rep_AM.png");
            ilstBaseMainSmall.Images.SetKeyName(9, "Node_rep_asist.png");
            ilstBaseMainSmall.Images.SetKeyName(10, "Node_rep_DM.png");
            ilstBaseMainSmall.Images.SetKeyName(11, "Node_rep_folder.png");
            ilstBaseMainSmall.Images.SetKeyName(12, "Node_unknown.png");
            ilstBaseMainSmall.Images.SetKeyName(13, "Node_waiting.png");
            ilstBaseMainSmall.Images.SetKeyName(14, "Warning.png");
            ilstBaseMainSmall.Images.SetKeyName(15, "OrgStructure.png");
            ilstBaseMainSmall.Images.SetKeyName(16, "Reports.png");
            ilstBaseMainSmall.Images.SetKeyName(17, "PD.png");
            ilstBaseMainSmall.Images.SetKeyName(18, "ADMINISTRATION");
            ilstBaseMainSmall.Images.SetKeyName(19, "CARSERVICE");
            ilstBaseMainSmall.Images.SetKeyName(20, "CONGRESS");
            ilstBaseMainSmall.Images.SetKeyName(21, "DOUBLEVISIT");
            ilstBaseMainSmall.Images.SetKeyName(22, "DV-ASSESSMENT");
            ilstBaseMainSmall.Images.SetKeyName(23, "EMPLOYEEOBSTRUCTION");
            ilstBaseMainSmall.Images.SetKeyName(24, "MEETING");
            ilstBaseMainSmall.Images.SetKeyName(25, "SEMINARY");
            ilstBaseMainSmall.Images.SetKeyName(26, "TIMECOMPENS");
            ilstBaseMainSmall.Images.SetKeyName(27, "TRAINING");
            ilstBaseMainSmall.Images.SetKeyName(28, "VACATION");
            ilstBaseMainSmall.Images.SetKeyName(29, "VISITINST");
            ilstBaseMainSmall.Images.SetKeyName(30, "VISITPERS");
            ilstBaseMainSmall.Images.SetKeyName(31, "BIALASOBOTA");
            ilstBaseMainSmall.Images.SetKeyName(32, "CALLCENTERCONTACT");
            ilstBaseMainSmall.Images.SetKeyName(33, "CYCLEMEET");
            ilstBaseMainSmall.Images.SetKeyName(34, "DV-SUMMARY");
            ilstBaseMainSmall.Images.SetKeyName(35, "KADAY");
            ilstBaseMainSmall.Images.SetKeyName(36, "MEETINGRE");
            ilstBaseMainSmall.Images.SetKeyName(37, "OCR");
            ilstBaseMainSmall.Images.SetKeyName(38, "OFFICE");
            ilstBaseMainSmall.Images.SetKeyName(39, "OTHER");
            ilstBaseMainSmall.Images.SetKeyName(40, "PARAGRAF");
            ilstBaseMainSmall.Images.SetKeyName(41, "SEMINARYSM");
            ilstBaseMainSmall.Images.SetKeyName(42, "SERVICEVISITINST");
            ilstBaseMainSmall.Images.SetKeyName(43, "SERVICEVISITPERSON");
            ilstBaseMainSmall.Images.SetKeyName(44, "TIMECOMPBS");
            ilstBaseMainSmall.Images.SetKeyName(45, "TRIPLVISIT");
            ilstBaseMainSmall.Images.SetKeyName(46, "CloseDay.png");
            ilstBaseMainSmall.Images.SetKeyName(47, "SalesData.png");
            ilstBaseMainSmall.Images.SetKeyName(48, "tbSegmentator_TargetGroupSearch.png");
            ilstBaseMainSmall.Images.SetKeyName(49, "WH.png");
            ilstBaseMainSmall.Images.SetKeyName(50, "SALESMARKETING");
            ilstBaseMainSmall.Images.SetKeyName(51, "ASMMEET");
            ilstBaseMainSmall.Images.SetKeyName(52, "ROADTIME");
            ilstBaseMainSmall.Images.SetKeyName(53, "Node_person_other.png");
            ilstBaseMainSmall.Images.SetKeyName(54, "Node_institutions_other.png");
            ilstBaseMainSmall.Images.SetKeyName(55, "DISTRIBUTORVISIT");
            ilstBaseMainSmall.Images.SetKeyName(56, "MEETINGFY");
            ilstBaseMainSmall.Images.SetKeyName(57, "SICKDAY");
            ilstBaseMainSmall.Images.SetKeyName(58, "VISITPERSON-ADVER");
            ilstBaseMainSmall.Images.SetKeyName(59, "VISITPERSON-OTHER");
            ilstBaseMainSmall.Images.SetKeyName(60, "eLogistics.png");
            ilstBaseMainSmall.Images.SetKeyName(61, "TransferOrder.png");
            ilstBaseMainSmall.Images.SetKeyName(62, "UL");
            ilstBaseMainSmall.Images.SetKeyName(63, "DIETY_LUNCHDINNER");
            ilstBaseMainSmall.Images.SetKeyName(64, "DIETY_BREAKFAST");
            ilstBaseMainSmall.Images.SetKeyName(65, "DIETY_WHOLEDAY");
            ilstBaseMainSmall.Images.SetKeyName(66, "EXCUSEDABSENCES");
            ilstBaseMainSmall.Images.SetKeyName(67, "CO_SHIFT_ACCOUNT");
            ilstBaseMainSmall.Images.SetKeyName(68, "CO_SHIFT_SEND");
            ilstBaseMainSmall.Images.SetKeyName(69, "CO_SHIFT_SIGN");
            ilstBaseMainSmall.Images.SetKeyName(70, "CO_SHIFT_VERIFIED");
            ilstBaseMainSmall.Images.SetKeyName(71, "MONTHLY_REPORT");
            ilstBaseMainSmall.Images.SetKeyName(72, "FAMILY_SICK_DAY");
            ilstBaseMainSmall.Images.SetKeyName(73, "OTHER_ABSENCE");
            ilstBaseMainSmall.Images.SetKeyName(74, "MATERNITY_LEAVE");
            ilstBaseMainSmall.Images.SetKeyName(75, "OPERATION_ACCIDENT");
            ilstBaseMainSmall.Images.SetKeyName(76, "NURSE_VISIT");
            ilstBaseMainSmall.Images.SetKeyName(77, "LUNCH_CLIENT");
            ilstBaseMainSmall.Images.SetKeyName(78, "SELFSTUDY");
            ilstBaseMainSmall.Images.SetKeyName(79, "TRAINING_ATTEND");
            ilstBaseMainSmall.Images.SetKeyName(80, "CUSTOMER_CALL");
            ilstBaseMainSmall.Images.SetKeyName(81, "ILLNESS_NO_PN");
            ilstBaseMainSmall.Images.SetKeyName(82, "ILLNESS");
            ilstBaseMainSmall.Images.SetKeyName(83, "SEMINARY_DOCTOR");
            ilstBaseMainSmall.Images.SetKeyName(84, "SEMINARY_PHARMACY");
            ilstBaseMainSmall.Images.SetKeyName(85, "SPECIALIZED_SEMINARY");
            ilstBaseMainSmall.Images.SetKeyName(86, "OFFVISIT_ACTIVITY");
            ilstBaseMainSmall.Images.SetKeyName(87, "sendEmail.png");
            ilstBaseMainSmall.Images.SetKeyName(88, "arrow_right.png");
            ilstBaseMainSmall.Images.SetKeyName(89, "selectors_add.png");
            ilstBaseMainSmall.Images.SetKeyName(90, "selectors_default.png");
            ilstBaseMainSmall.Images.SetKeyName(91, "selectors_delete.png");
            ilstBaseMainSmall.Images.SetKeyName(92, "Close_day.png");
            ilstBaseMainSmall.Images.SetKeyName(93, "flag_bulgaria.png");
            ilstBaseMainSmall.Images.SetKeyName(94, "flag_czech_republic.png");
            ilstBaseMainSmall.Images.SetKeyName(95, "flag_great_britain.png");
            ilstBaseMainSmall.Images.SetKeyName(96, "flag_hungary.png");
            ilstBaseMainSmall.Images.SetKeyName(97, "flag_italy.png");
            ilstBaseMainSmall.Images.SetKeyName(98, "flag_poland.png");
            ilstBaseMainSmall.Images.SetKeyName(99, "flag_romania.png");
            ilstBaseMainSmall.Images.SetKeyName(100, "flag_russia.png");
            ilstBaseMainSmall.Images.SetKeyName(101, "flag_slovenia.png");
            ilstBaseMainSmall.Images.SetKeyName(102, "flag_spain.png");
            ilstBaseMainSmall.Images.SetKeyName(103, "flag_turkey.png");
            ilstBaseMainSmall.Images.SetKeyName(104, "flag_serbia.png");
            ilstBaseMainSmall.Images.SetKeyName(105, "Activity_multi.png");
            ilstBaseMainSmall.Images.SetKeyName(106, "Add.png");
            ilstBaseMainSmall.Images.SetKeyName(107, "Delete.png");
            ilstBaseMainSmall.Images.SetKeyName(108, "Clock_am.png");
            ilstBaseMainSmall.Images.SetKeyName(109, "Clock_pm.png");
            ilstBaseMainSmall.Images.SetKeyName(110, "Clock_unknown.png");
            ilstBaseMainSmall.Images.SetKeyName(111, "Clock_whole.png");
            ilstBaseMainSmall.Images.SetKeyName(112, "Edit.png");
            ilstBaseMainSmall.Images.SetKeyName(113, "eraser.png");
            ilstBaseMainSmall.Images.SetKeyName(114, "Error.png");
            ilstBaseMainSmall.Images.SetKeyName(115, "Excel.png");
            ilstBaseMainSmall.Images.SetKeyName(116, "Export.png");
            ilstBaseMainSmall.Images.SetKeyName(117, "Export_to_outlook.png");
            ilstBaseMainSmall.Images.SetKeyName(118, "Filter.png");
            ilstBaseMainSmall.Images.SetKeyName(119, "Forbidden.png");
            ilstBaseMainSmall.Images.SetKeyName(120, "Group.png");
            ilstBaseMainSmall.Images.SetKeyName(121, "Help.png");
            ilstBaseMainSmall.Images.SetKeyName(122, "home_add.png");
            ilstBaseMainSmall.Images.SetKeyName(123, "Home.png");
            ilstBaseMainSmall.Images.SetKeyName(124, "Info.png");
            ilstBaseMainSmall.Images.SetKeyName(125, "Institution.png");
            ilstBaseMainSmall.Images.SetKeyName(126, "Institution_add.png");
            ilstBaseMainSmall.Images.SetKeyName(127, "Institution_updateRequest.png");
            ilstBaseMainSmall.Images.SetKeyName(128, "Institution_pharmacy.png");
            ilstBaseMainSmall.Images.SetKeyName(129, "Legend.png");
            ilstBaseMainSmall.Images.SetKeyName(130, "Lists.png");
            ilstBaseMainSmall.Images.SetKeyName(131, "print.png");
            ilstBaseMainSmall.Images.SetKeyName(132, "Profil.png");
            ilstBaseMainSmall.Images.SetKeyName(133, "Profil_multi.png");
            ilstBaseMainSmall.Images.SetKeyName(134, "Profil_add.png");
            ilstBaseMainSmall.Images.SetKeyName(135, "refresh.png");
            ilstBaseMainSmall.Images.SetKeyName(136, "Settings.png");
            ilstBaseMainSmall.Images.SetKeyName(137, "Sync1.png");
            ilstBaseMainSmall.Images.SetKeyName(138, "Sync2.png");
            ilstBaseMainSmall.Images.SetKeyName(139, "Sync3.png");
            ilstBaseMainSmall.Images.SetKeyName(140, "Sync4.png");
            ilstBaseMainSmall.Images.SetKeyName(141, "Sync5.png");
            ilstBaseMainSmall.Images.SetKeyName(142, "Chart.png");
            ilstBaseMainSmall.Images.SetKeyName(143, "Table.png");
            ilstBaseMainSmall.Images.SetKeyName(144, "Chart2.png");
            ilstBaseMainSmall.Images.SetKeyName(145, "TargetGroup.png");
            ilstBaseMainSmall.Images.SetKeyName(146, "tbSegmentator_BasicSearch.png");
            ilstBaseMainSmall.Images.SetKeyName(147, "TM.png");
            ilstBaseMainSmall.Images.SetKeyName(148, "TM_institution.png");
            ilstBaseMainSmall.Images.SetKeyName(149, "TM_person.png");
            ilstBaseMainSmall.Images.SetKeyName(150, "User_add.png");
            ilstBaseMainSmall.Images.SetKeyName(151, "__User.png");
            ilstBaseMainSmall.Images.SetKeyName(152, "User_doctor.png");
            ilstBaseMainSmall.Images.SetKeyName(153, "InstitutionUnit.png");
            ilstBaseMainSmall.Images.SetKeyName(154, "pivot_table.png");
            ilstBaseMainSmall.Images.SetKeyName(155, "Contract.png");
            ilstBaseMainSmall.Images.SetKeyName(156, "New.png");
            ilstBaseMainSmall.Images.SetKeyName(157, "his_prof_a.png");
            ilstBaseMainSmall.Images.SetKeyName(158, "Activity_double.png");
            ilstBaseMainSmall.Images.SetKeyName(159, "Activity_multiDay.png");
            ilstBaseMainSmall.Images.SetKeyName(160, "User_small.png");
            ilstBaseMainSmall.Images.SetKeyName(161, "Institution_profil.png");
            ilstBaseMainSmall.Images.SetKeyName(162, "Sum.png");
            ilstBaseMainSmall.Images.SetKeyName(163, "flag_Indonesia.png");
            ilstBaseMainSmall.Images.SetKeyName(164, "TransparentSeed.png");
            ilstBaseMainSmall.Images.SetKeyName(165, "flag_slovakia.png");
            ilstBaseMainSmall.Images.SetKeyName(166, "AddExpense.png");
            ilstBaseMainSmall.Images.SetKeyName(167, "selectors_user.png");
            ilstBaseMainSmall.Images.SetKeyName(168, "SaveImage.png");
            ilstBaseMainSmall.Images.SetKeyName(169, "remove_all_profiles.png");
            ilstBaseMainSmall.Images.SetKeyName(170, "export_acc_NS.png");
            ilstBaseMainSmall.Images.SetKeyName(171, "export_all.png");
            ilstBaseMainSmall.Images.SetKeyName(172, "export_items.png");
            ilstBaseMainSmall.Images.SetKeyName(173, "export_monthly_billing.png");
            ilstBaseMainSmall.Images.SetKeyName(174, "print_PDF.png");
            ilstBaseMainSmall.Images.SetKeyName(175, "selectors_delete2.png");
            ilstBaseMainSmall.Images.SetKeyName(176, "selectors_back.png");
            ilstBaseMainSmall.Images.SetKeyName(177, "selectors_default2.png");
            ilstBaseMainSmall.Images.SetKeyName(178, "selectors_plus.png");
            ilstBaseMainSmall.Images.SetKeyName(179, "selectors_filter.png");
            ilstBaseMainSmall.Images.SetKeyName(180, "nextOpenDay.png");
            ilstBaseMainSmall.Images.SetKeyName(181, "green_dot.png");
            ilstBaseMainSmall.Images.SetKeyName(182, "red_dot.png");
            ilstBaseMainSmall.Images.SetKeyName(183, "import-custom-fields.gif");
            ilstBaseMainSmall.Images.SetKeyName(184, "Edit_contact.png");
            ilstBaseMainSmall.Images.SetKeyName(185, "Bulk_CustomFields.png");
            ilstBaseMainSmall.Images.SetKeyName(186, "Bulk_States.png");
            ilstBaseMainSmall.Images.SetKeyName(187, "print_PDF.png");
            ilstBaseMainSmall.Images.SetKeyName(188, "SmallInstitution.png");
            ilstBaseMainSmall.Images.SetKeyName(189, "menu_Activity_list.png");
            ilstBaseMainSmall.Images.SetKeyName(190, "menu_Contract.png");
            ilstBaseMainSmall.Images.SetKeyName(191, "menu_PD.png");
            ilstBaseMainSmall.Images.SetKeyName(192, "menu_home.png");
            ilstBaseMainSmall.Images.SetKeyName(193, "menu_OrgStructure.png");
            ilstBaseMainSmall.Images.SetKeyName(194, "menu_Reports.png");
            ilstBaseMainSmall.Images.SetKeyName(195, "menu_sync.png");
            ilstBaseMainSmall.Images.SetKeyName(196, "menu_TM.png");
            ilstBaseMainSmall.Images.SetKeyName(197, "menu_WH.png");
            ilstBaseMainSmall.Images.SetKeyName(198, "menu_search.png");
            ilstBaseMainSmall.Images.SetKeyName(199, "wh_institution.png");
            ilstBaseMainSmall.Images.SetKeyName(200, "wh_person.png");
            ilstBaseMainSmall.Images.SetKeyName(201, "wh_warehouse.png");
            ilstBaseMainSmall.Images.SetKeyName(202, "axis_dynamic.png");
            ilstBaseMainSmall.Images.SetKeyName(203, "axis_static.png");
            ilstBaseMainSmall.Images.SetKeyName(204, "flag_usa.png");
            ilstBaseMainSmall.Images.SetKeyName(205, "whStockOut.png");
            ilstBaseMainSmall.Images.SetKeyName(206, "ApproveCyclePlan.png");
            ilstBaseMainSmall.Images.SetKeyName(207, "flag_France.png");
            ilstBaseMainSmall.Images.SetKeyName(208, "flag_Germany.png");
            ilstBaseMainSmall.Images.SetKeyName(209, "User.png");
            ilstBaseMainSmall.Images.SetKeyName(210, "User_profil.png");
            ilstBaseMainSmall.Images.SetKeyName(211, "Visit_new.png");
            ilstBaseMainSmall.Images.SetKeyName(212, "wh_activity.png");
            ilstBaseMainSmall.Images.SetKeyName(213, "Activity_list.png");
            ilstBaseMainSmall.Images.SetKeyName(214, "clone.png");
            ilstBaseMainSmall.Images.SetKeyName(215, "ContactReport.png");
            ilstBaseMainSmall.Images.SetKeyName(216, "Favourite.png");
            ilstBaseMainSmall.Images.SetKeyName(217, "ok.png");
            ilstBaseMainSmall.Images.SetKeyName(218, "Preview.png");
            ilstBaseMainSmall.Images.SetKeyName(219, "Save.png");
            ilstBaseMainSmall.Images.SetKeyName(220, "TM_detail.png");
            ilstBaseMainSmall.Images.SetKeyName(221, "User_UpdateRequest.png");
            ilstBaseMainSmall.Images.SetKeyName(222, "Export2.png");
            ilstBaseMainSmall.Images.SetKeyName(223, "mix_select.png");
            ilstBaseMainSmall.Images.SetKeyName(224, "automatic_select.png");
            ilstBaseMainSmall.Images.SetKeyName(225, "arrow_up.png");
            ilstBaseMainSmall.Images.SetKeyName(226, "arrow_down.png");
            ilstBaseMainSmall.Images.SetKeyName(227, "AnyDesk.ico");
            // 
            // ilstBaseMainLarge
            // 
            ilstBaseMainLarge.ColorDepth = ColorDepth.Depth32Bit;
            ilstBaseMainLarge.ImageStream = (ImageListStreamer) resources.GetObject("ilstBaseMainLarge.ImageStream");
            ilstBaseMainLarge.TransparentColor = System.Drawing.Color.Transparent;
            ilstBaseMainLarge.Images.SetKeyName(0, "ADMINISTRATION");
            ilstBaseMainLarge.Images.SetKeyName(1, "CARSERVICE");
            ilstBaseMainLarge.Images.SetKeyName(2, "VACATION");
            ilstBaseMainLarge.Images.SetKeyName(3, "VISITINST");
            ilstBaseMainLarge.Images.SetKeyName(4, "CONGRESS");
            ilstBaseMainLarge.Images.SetKeyName(5, "MEETING");
            ilstBaseMainLarge.Images.SetKeyName(6, "TIMECOMPENS");
            ilstBaseMainLarge.Images.SetKeyName(7, "VISITPERS");
            ilstBaseMainLarge.Images.SetKeyName(8, "EMPLOYEEOBSTRUCTION");
            ilstBaseMainLarge.Images.SetKeyName(9, "SEMINARY");
            ilstBaseMainLarge.Images.SetKeyName(10, "DOUBLEVISIT");
            ilstBaseMainLarge.Images.SetKeyName(11, "DV-ASSESSMENT");
            ilstBaseMainLarge.Images.SetKeyName(12, "TRAINING");
            ilstBaseMainLarge.Images.SetKeyName(13, "CALLCENTERCONTACT");
            ilstBaseMainLarge.Images.SetKeyName(14, "BIALASOBOTA");
            ilstBaseMainLarge.Images.SetKeyName(15, "CYCLEMEET");
            ilstBaseMainLarge.Images.SetKeyName(16, "DV-SUMMARY");
            ilstBaseMainLarge.Images.SetKeyName(17, "KADAY");
            ilstBaseMainLarge.Images.SetKeyName(18, "MEETINGRE");
            ilstBaseMainLarge.Images.SetKeyName(19, "OCR");
            ilstBaseMainLarge.Images.SetKeyName(20, "OFFICE");
            ilstBaseMainLarge.Images.SetKeyName(21, "OTHER");
            ilstBaseMainLarge.Images.SetKeyName(22, "PARAGRAF");
            ilstBaseMainLarge.Images.SetKeyName(23, "SEMINARYSM");
            ilstBaseMainLarge.Images.SetKeyName(24, "SERVICEVISITINST");
            ilstBaseMainLarge.Images.SetKeyName(25, "SERVICEVISITPERSON");
            ilstBaseMainLarge.Images.SetKeyName(26, "TIMECOMPBS");
            ilstBaseMainLarge.Images.SetKeyName(27, "TRIPLVISIT");
            ilstBaseMainLarge.Images.SetKeyName(28, "ASMMEET");
            ilstBaseMainLarge.Images.SetKeyName(29, "SALESMARKETING");
            ilstBaseMainLarge.Images.SetKeyName(30, "ROADTIME");
            ilstBaseMainLarge.Images.SetKeyName(31, "DISTRIBUTORVISIT");
            ilstBaseMainLarge.Images.SetKeyName(32, "MEETINGFY");
            ilstBaseMainLarge.Images.SetKeyName(33, "SICKDAY");
            ilstBaseMainLarge.Images.SetKeyName(34, "VISITPERSON-ADVER");
            ilstBaseMainLarge.Images.SetKeyName(35, "VISITPERSON-OTHER");
            ilstBaseMainLarge.Images.SetKeyName(36, "UL");
            ilstBaseMainLarge.Images.SetKeyName(37, "DIETY_BREAKFAST");
            ilstBaseMainLarge.Images.SetKeyName(38, "DIETY_LUNCHDINNER");
            ilstBaseMainLarge.Images.SetKeyName(39, "DIETY_WHOLEDAY");
            ilstBaseMainLarge.Images.SetKeyName(40, "EXCUSEDABSENCES");
            ilstBaseMainLarge.Images.SetKeyName(41, "MONTHLY_REPORT");
            ilstBaseMainLarge.Images.SetKeyName(42, "FAMILY_SICK_DAY");
            ilstBaseMainLarge.Images.SetKeyName(43, "OTHER_ABSENCE");
            ilstBaseMainLarge.Images.SetKeyName(44, "MATERNITY_LEAVE");
            ilstBaseMainLarge.Images.SetKeyName(45, "OPERATION_ACCIDENT");
            ilstBaseMainLarge.Images.SetKeyName(46, "NURSE_VISIT");
            ilstBaseMainLarge.Images.SetKeyName(47, "LUNCH_CLIENT");
            ilstBaseMainLarge.Images.SetKeyName(48, "SELFSTUDY");
            ilstBaseMainLarge.Images.SetKeyName(49, "TRAINING_ATTEND");
            ilstBaseMainLarge.Images.SetKeyName(50, "CUSTOMER_CALL");
            ilstBaseMainLarge.Images.SetKeyName(51, "ILLNESS_NO_PN");
            ilstBaseMainLarge.Images.SetKeyName(52, "ILLNESS");
            ilstBaseMainLarge.Images.SetKeyName(53, "SEMINARY_DOCTOR");
            ilstBaseMainLarge.Images.SetKeyName(54, "SEMINARY_PHARMACY");
            ilstBaseMainLarge.Images.SetKeyName(55, "ReportDuplicityInstitution");
            ilstBaseMainLarge.Images.SetKeyName(56, "ReportDuplicityPerson");
            ilstBaseMainLarge.Images.SetKeyName(57, "Zmena-instituce.png");
            ilstBaseMainLarge.Images.SetKeyName(58, "ModifyInstitutionUnit");
            ilstBaseMainLarge.Images.SetKeyName(59, "ModifyPerson");
            ilstBaseMainLarge.Images.SetKeyName(60, "ModifyInstitutionParametres");
            ilstBaseMainLarge.Images.SetKeyName(61, "ModifyPersonParametres");
            ilstBaseMainLarge.Images.SetKeyName(62, "DeleteInstitution");
            ilstBaseMainLarge.Images.SetKeyName(63, "DeletePerson");
            ilstBaseMainLarge.Images.SetKeyName(64, "ReportMissingSales");
            ilstBaseMainLarge.Images.SetKeyName(65, "NewInstitution");
            ilstBaseMainLarge.Images.SetKeyName(66, "NewInstitutionUnit");
            ilstBaseMainLarge.Images.SetKeyName(67, "NewPerson");
            ilstBaseMainLarge.Images.SetKeyName(68, "Pridat-osobu-do-instituce.png");
            ilstBaseMainLarge.Images.SetKeyName(69, "ModifyPersonAddWorkplace");
            ilstBaseMainLarge.Images.SetKeyName(70, "SPECIALIZED_SEMINARY");
            ilstBaseMainLarge.Images.SetKeyName(71, "OFFVISIT_ACTIVITY");
            ilstBaseMainLarge.Images.SetKeyName(72, "AddInstitution");
            ilstBaseMainLarge.Images.SetKeyName(73, "AddPerson");
            ilstBaseMainLarge.Images.SetKeyName(74, "Delete");
            ilstBaseMainLarge.Images.SetKeyName(75, "MultiTransfer");
            ilstBaseMainLarge.Images.SetKeyName(76, "Inventory");
            ilstBaseMainLarge.Images.SetKeyName(77, "Transfer");
            ilstBaseMainLarge.Images.SetKeyName(78, "CloseWarehouse");
            ilstBaseMainLarge.Images.SetKeyName(79, "history.png");
            ilstBaseMainLarge.Images.SetKeyName(80, "ok48.png");
            ilstBaseMainLarge.Images.SetKeyName(81, "error48.png");
            ilstBaseMainLarge.Images.SetKeyName(82, "question48.png");
            ilstBaseMainLarge.Images.SetKeyName(83, "refresh48.png");
            ilstBaseMainLarge.Images.SetKeyName(84, "NOTIFY_ACTION");
            ilstBaseMainLarge.Images.SetKeyName(85, "NOTIFY_ERR");
            ilstBaseMainLarge.Images.SetKeyName(86, "NOTIFY_OK");
            ilstBaseMainLarge.Images.SetKeyName(87, "NOTIFY_WARN");
            ilstBaseMainLarge.Images.SetKeyName(88, "DeleteWorkplace");
            // 
            // ilstExtendedSmall
            // 
            ilstExtendedSmall.ColorDepth = ColorDepth.Depth24Bit;
            ilstExtendedSmall.ImageStream = (ImageListStreamer) resources.GetObject("ilstExtendedSmall.ImageStream");
            ilstExtendedSmall.TransparentColor = System.Drawing.Color.Transparent;
            ilstExtendedSmall.Images.SetKeyName(0, "green_dot.png");
            ilstExtendedSmall.Images.SetKeyName(1, "orange_dot.png");
            ilstExtendedSmall.Images.SetKeyName(2, "red_dot.png");
            ilstExtendedSmall.Images.SetKeyName(3, "callCenter.png");
            ilstExtendedSmall.Images.SetKeyName(4, "CO_SHIFT_SEND");
            ilstExtendedSmall.Images.SetKeyName(5, "AddExpense_a.png");
            ilstExtendedSmall.Images.SetKeyName(6, "flag_bulgaria.png");
            ilstExtendedSmall.Images.SetKeyName(7, "flag_czech_republic.png");
            ilstExtendedSmall.Images.SetKeyName(8, "flag_great_britain.png");
            ilstExtendedSmall.Images.SetKeyName(9, "flag_hungary.png");
            ilstExtendedSmall.Images.SetKeyName(10, "flag_Indonesia.png");
            ilstExtendedSmall.Images.SetKeyName(11, "flag_italy.png");
            ilstExtendedSmall.Images.SetKeyName(12, "flag_poland.png");
            ilstExtendedSmall.Images.SetKeyName(13, "flag_romania.png");
            ilstExtendedSmall.Images.SetKeyName(14, "flag_russia.png");
            ilstExtendedSmall.Images.SetKeyName(15, "flag_serbia.png");
            ilstExtendedSmall.Images.SetKeyName(16, "flag_slovakia.png");
            ilstExtendedSmall.Images.SetKeyName(17, "flag_slovenia.png");
            ilstExtendedSmall.Images.SetKeyName(18, "flag_spain.png");
            ilstExtendedSmall.Images.SetKeyName(19, "flag_turkey.png");
            ilstExtendedSmall.Images.SetKeyName(20, "Serbia.png");
            ilstExtendedSmall.Images.SetKeyName(21, "bulk_change_TO_status.png");
            ilstExtendedSmall.Images.SetKeyName(22, "DBP_odpocet.png");
            ilstExtendedSmall.Images.SetKeyName(23, "dobropis.png");
            ilstExtendedSmall.Images.SetKeyName(24, "dobropis_fix.png");
            ilstExtendedSmall.Images.SetKeyName(25, "dobropis_FIX_Rabat_a.png");
            ilstExtendedSmall.Images.SetKeyName(26, "dobropis_new.png");
            ilstExtendedSmall.Images.SetKeyName(27, "dobropis_proc.png");
            ilstExtendedSmall.Images.SetKeyName(28, "export_to_template.png");
            ilstExtendedSmall.Images.SetKeyName(29, "hospital_dobropis_2.png");
            ilstExtendedSmall.Images.SetKeyName(30, "hospital_faktura.png");
            ilstExtendedSmall.Images.SetKeyName(31, "nastaveni_ceny.png");
            ilstExtendedSmall.Images.SetKeyName(32, "neprimy_bonus.png");
            ilstExtendedSmall.Images.SetKeyName(33, "TO_new.png");
            ilstExtendedSmall.Images.SetKeyName(34, "sync2.png");
            ilstExtendedSmall.Images.SetKeyName(35, "sync3.png");
            ilstExtendedSmall.Images.SetKeyName(36, "sync4.png");
            ilstExtendedSmall.Images.SetKeyName(37, "Node_doctor.png");
            ilstExtendedSmall.Images.SetKeyName(38, "Node_institution.png");
            ilstExtendedSmall.Images.SetKeyName(39, "Node_pharmacy.png");
            ilstExtendedSmall.Images.SetKeyName(40, "Node_rep.png");
            ilstExtendedSmall.Images.SetKeyName(41, "Node_rep_AM.png");
            ilstExtendedSmall.Images.SetKeyName(42, "Node_rep_asist.png");
            ilstExtendedSmall.Images.SetKeyName(43, "Node_rep_DM.png");
            ilstExtendedSmall.Images.SetKeyName(44, "Node_rep_folder.png");
            ilstExtendedSmall.Images.SetKeyName(45, "Node_unknown.png");
            ilstExtendedSmall.Images.SetKeyName(46, "Clock_AM.png");
            ilstExtendedSmall.Images.SetKeyName(47, "Clock_PM.png");
            ilstExtendedSmall.Images.SetKeyName(48, "Clock_unknown.png");
            ilstExtendedSmall.Images.SetKeyName(49, "Clock_whole.png");
            ilstExtendedSmall.Images.SetKeyName(50, "Node_hospital.png");
            ilstExtendedSmall.Images.SetKeyName(51, "Node_person.png");
            ilstExtendedSmall.Images.SetKeyName(52, "Node_person_other.png");
            ilstExtendedSmall.Images.SetKeyName(53, "SaveImage.png");
            ilstExtendedSmall.Images.SetKeyName(54, "selectors_back.png");
            ilstExtendedSmall.Images.SetKeyName(55, "selectors_filter.png");
            ilstExtendedSmall.Images.SetKeyName(56, "export_all.png");
            ilstExtendedSmall.Images.SetKeyName(57, "bulk_change_TO_status.png");
            ilstExtendedSmall.Images.SetKeyName(58, "DBP_odpocet.png");
            ilstExtendedSmall.Images.SetKeyName(59, "dobropis.png");
            ilstExtendedSmall.Images.SetKeyName(60, "dobropis_fix.png");
            ilstExtendedSmall.Images.SetKeyName(61, "dobropis_FIX_Rabat_a.png");
            ilstExtendedSmall.Images.SetKeyName(62, "dobropis_new.png");
            ilstExtendedSmall.Images.SetKeyName(63, "dobropis_proc.png");
            ilstExtendedSmall.Images.SetKeyName(64, "export_to_template.png");
            ilstExtendedSmall.Images.SetKeyName(65, "hospital_dobropis_2.png");
            ilstExtendedSmall.Images.SetKeyName(66, "hospital_faktura.png");
            ilstExtendedSmall.Images.SetKeyName(67, "nastaveni_ceny.png");
            ilstExtendedSmall.Images.SetKeyName(68, "neprimy_bonus.png");
            ilstExtendedSmall.Images.SetKeyName(69, "TO_new.png");
            ilstExtendedSmall.Images.SetKeyName(70, "selectors_plus.png");
            ilstExtendedSmall.Images.SetKeyName(71, "Node_institutions_other.png");
            ilstExtendedSmall.Images.SetKeyName(72, "selectors_default2.png");
            ilstExtendedSmall.Images.SetKeyName(73, "selectors_delete2.png");
            ilstExtendedSmall.Images.SetKeyName(74, "nextOpenDay.png");
            ilstExtendedSmall.Images.SetKeyName(75, "import-custom-fields.gif");
            ilstExtendedSmall.Images.SetKeyName(76, "Activity_multiDay.png");
            ilstExtendedSmall.Images.SetKeyName(77, "Activity_double.png");
            ilstExtendedSmall.Images.SetKeyName(78, "Activity_multi.png");
            ilstExtendedSmall.Images.SetKeyName(79, "Activity_list.png");
            ilstExtendedSmall.Images.SetKeyName(80, "Add.png");
            ilstExtendedSmall.Images.SetKeyName(81, "AddExpense.png");
            ilstExtendedSmall.Images.SetKeyName(82, "Aktivita.png");
            ilstExtendedSmall.Images.SetKeyName(83, "Clone.png");
            ilstExtendedSmall.Images.SetKeyName(84, "Close_day.png");
            ilstExtendedSmall.Images.SetKeyName(85, "coins_icon_.png");
            ilstExtendedSmall.Images.SetKeyName(86, "ContactReport.png");
            ilstExtendedSmall.Images.SetKeyName(87, "Contract.png");
            ilstExtendedSmall.Images.SetKeyName(88, "Delete.png");
            ilstExtendedSmall.Images.SetKeyName(89, "Detail.png");
            ilstExtendedSmall.Images.SetKeyName(90, "Editovat_kontakt.png");
            ilstExtendedSmall.Images.SetKeyName(91, "Error.png");
            ilstExtendedSmall.Images.SetKeyName(92, "Export_to_outlook.png");
            ilstExtendedSmall.Images.SetKeyName(93, "Export2.png");
            ilstExtendedSmall.Images.SetKeyName(94, "Filter.png");
            ilstExtendedSmall.Images.SetKeyName(95, "Forbidden.png");
            ilstExtendedSmall.Images.SetKeyName(96, "Group.png");
            ilstExtendedSmall.Images.SetKeyName(97, "Help.png");
            ilstExtendedSmall.Images.SetKeyName(98, "his_prof_a.png");
            ilstExtendedSmall.Images.SetKeyName(99, "Home.png");
            ilstExtendedSmall.Images.SetKeyName(100, "home_add.png");
            ilstExtendedSmall.Images.SetKeyName(101, "Chart.png");
            ilstExtendedSmall.Images.SetKeyName(102, "Chart2.png");
            ilstExtendedSmall.Images.SetKeyName(103, "Hromadna_zmena_poli.png");
            ilstExtendedSmall.Images.SetKeyName(104, "Hromadna_zmena_smluv.png");
            ilstExtendedSmall.Images.SetKeyName(105, "Info.png");
            ilstExtendedSmall.Images.SetKeyName(106, "Institution.png");
            ilstExtendedSmall.Images.SetKeyName(107, "Institution_add.png");
            ilstExtendedSmall.Images.SetKeyName(108, "Institution_pharmacyt.png");
            ilstExtendedSmall.Images.SetKeyName(109, "Institution_profil.png");
            ilstExtendedSmall.Images.SetKeyName(110, "Institution_Unit.png");
            ilstExtendedSmall.Images.SetKeyName(111, "Institution_updateRequest.png");
            ilstExtendedSmall.Images.SetKeyName(112, "InstitutionUnit.png");
            ilstExtendedSmall.Images.SetKeyName(113, "Kontingencni-tabulka.png");
            ilstExtendedSmall.Images.SetKeyName(114, "Legend.png");
            ilstExtendedSmall.Images.SetKeyName(115, "Lists.png");
            ilstExtendedSmall.Images.SetKeyName(116, "New.png");
            ilstExtendedSmall.Images.SetKeyName(117, "Odeslat.png");
            ilstExtendedSmall.Images.SetKeyName(118, "ok.png");
            ilstExtendedSmall.Images.SetKeyName(119, "ok2.png");
            ilstExtendedSmall.Images.SetKeyName(120, "OrgStructure.png");
            ilstExtendedSmall.Images.SetKeyName(121, "PD.png");
            ilstExtendedSmall.Images.SetKeyName(122, "print_PDF.png");
            ilstExtendedSmall.Images.SetKeyName(123, "Planovac.png");
            ilstExtendedSmall.Images.SetKeyName(124, "print.png");
            ilstExtendedSmall.Images.SetKeyName(125, "Profil.png");
            ilstExtendedSmall.Images.SetKeyName(126, "Profil_add.png");
            ilstExtendedSmall.Images.SetKeyName(127, "Profil_multi.png");
            ilstExtendedSmall.Images.SetKeyName(128, "refresh.png");
            ilstExtendedSmall.Images.SetKeyName(129, "Reports.png");
            ilstExtendedSmall.Images.SetKeyName(130, "Save.png");
            ilstExtendedSmall.Images.SetKeyName(131, "SaveImage.png");
            ilstExtendedSmall.Images.SetKeyName(132, "Send_contract.png");
            ilstExtendedSmall.Images.SetKeyName(133, "Settings.png");
            ilstExtendedSmall.Images.SetKeyName(134, "Sum.png");
            ilstExtendedSmall.Images.SetKeyName(135, "sync1.png");
            ilstExtendedSmall.Images.SetKeyName(136, "TargetGroup.png");
            ilstExtendedSmall.Images.SetKeyName(137, "tbSegmentator_BasicSearch.png");
            ilstExtendedSmall.Images.SetKeyName(138, "TM.png");
            ilstExtendedSmall.Images.SetKeyName(139, "TM_detail.png");
            ilstExtendedSmall.Images.SetKeyName(140, "TM_person.png");
            ilstExtendedSmall.Images.SetKeyName(141, "TO_detail.png");
            ilstExtendedSmall.Images.SetKeyName(142, "User.png");
            ilstExtendedSmall.Images.SetKeyName(143, "User_add.png");
            ilstExtendedSmall.Images.SetKeyName(144, "User_doctor.png");
            ilstExtendedSmall.Images.SetKeyName(145, "User_manager.png");
            ilstExtendedSmall.Images.SetKeyName(146, "User_profil.png");
            ilstExtendedSmall.Images.SetKeyName(147, "User_UpdateRequest.png");
            ilstExtendedSmall.Images.SetKeyName(148, "Activitiy_multiday.png");
            ilstExtendedSmall.Images.SetKeyName(149, "pivot_table.png");
            ilstExtendedSmall.Images.SetKeyName(150, "Table.png");
            ilstExtendedSmall.Images.SetKeyName(151, "Visit_new.png");
            ilstExtendedSmall.Images.SetKeyName(152, "Edit_contact.png");
            ilstExtendedSmall.Images.SetKeyName(153, "Bulk_CustomFields.png");
            ilstExtendedSmall.Images.SetKeyName(154, "Bulk_States.png");
            ilstExtendedSmall.Images.SetKeyName(155, "Preview.png");
            ilstExtendedSmall.Images.SetKeyName(156, "Favourite.png");
            ilstExtendedSmall.Images.SetKeyName(157, "SmallInstitution.png");
            ilstExtendedSmall.Images.SetKeyName(158, "sendEmail.png");
            ilstExtendedSmall.Images.SetKeyName(159, "menu_search.png");
            ilstExtendedSmall.Images.SetKeyName(160, "menu_home.png");
            ilstExtendedSmall.Images.SetKeyName(161, "menu_TM.png");
            ilstExtendedSmall.Images.SetKeyName(162, "menu_OrgStructure.png");
            ilstExtendedSmall.Images.SetKeyName(163, "menu_PD.png");
            ilstExtendedSmall.Images.SetKeyName(164, "menu_Activity_list.png");
            ilstExtendedSmall.Images.SetKeyName(165, "menu_Reports.png");
            ilstExtendedSmall.Images.SetKeyName(166, "menu_Contract.png");
            ilstExtendedSmall.Images.SetKeyName(167, "menu_WH.png");
            ilstExtendedSmall.Images.SetKeyName(168, "menu_sync.png");
            ilstExtendedSmall.Images.SetKeyName(169, "selectors_add.png");
            ilstExtendedSmall.Images.SetKeyName(170, "selectors_default.png");
            ilstExtendedSmall.Images.SetKeyName(171, "selectors_delete.png");
            ilstExtendedSmall.Images.SetKeyName(172, "export_monthly_billing.png");
            ilstExtendedSmall.Images.SetKeyName(173, "Send_contract.png");
            ilstExtendedSmall.Images.SetKeyName(174, "remove_all_profiles.png");
            ilstExtendedSmall.Images.SetKeyName(175, "export_acc_NS.png");
            ilstExtendedSmall.Images.SetKeyName(176, "wh_activity.png");
            ilstExtendedSmall.Images.SetKeyName(177, "wh_institution.png");
            ilstExtendedSmall.Images.SetKeyName(178, "wh_person.png");
            ilstExtendedSmall.Images.SetKeyName(179, "wh_warehouse.png");
            ilstExtendedSmall.Images.SetKeyName(180, "show_destination.png");
            ilstExtendedSmall.Images.SetKeyName(181, "show_batch.png");
            ilstExtendedSmall.Images.SetKeyName(182, "Makler.png");
            ilstExtendedSmall.Images.SetKeyName(183, "export_items.png");
            ilstExtendedSmall.Images.SetKeyName(184, "whStockOut.png");
            ilstExtendedSmall.Images.SetKeyName(185, "axis_dynamic.png");
            ilstExtendedSmall.Images.SetKeyName(186, "axis_static.png");
            ilstExtendedSmall.Images.SetKeyName(187, "ApproveCyclePlan.png");
            ilstExtendedSmall.Images.SetKeyName(188, "CO_SHIFT_ACCOUNT");
            ilstExtendedSmall.Images.SetKeyName(189, "flag_France.png");
            ilstExtendedSmall.Images.SetKeyName(190, "flag_Germany.png");
            ilstExtendedSmall.Images.SetKeyName(191, "Filter_gray.png");
            ilstExtendedSmall.Images.SetKeyName(192, "arrow_up.png");
            ilstExtendedSmall.Images.SetKeyName(193, "arrow_down.png");
            ilstExtendedSmall.Images.SetKeyName(194, "AnyDesk.ico");
            ilstExtendedSmall.Images.SetKeyName(195, "filter_check.png");
            ilstExtendedSmall.Images.SetKeyName(196, "filter_clear.png");
            ilstExtendedSmall.Images.SetKeyName(197, "filter.png");
            ilstExtendedSmall.Images.SetKeyName(198, "filter_list.png");
            ilstExtendedSmall.Images.SetKeyName(199, "filter_uncheck.png");
            ilstExtendedSmall.Images.SetKeyName(200, "TO_Campana.png");
            ilstExtendedSmall.Images.SetKeyName(201, "TO_Directos.png");
            ilstExtendedSmall.Images.SetKeyName(202, "TO_Puntos.png");
            ilstExtendedSmall.Images.SetKeyName(203, "TO_Transfer.png");
            ilstExtendedSmall.Images.SetKeyName(204, "Upload.png");
            ilstExtendedSmall.Images.SetKeyName(205, "Media.png");
            ilstExtendedSmall.Images.SetKeyName(206, "AddRound.png");
            ilstExtendedSmall.Images.SetKeyName(207, "Edit.png");
            ilstExtendedSmall.Images.SetKeyName(208, "Export.png");
            ilstExtendedSmall.Images.SetKeyName(209, "Excel.png");
            ilstExtendedSmall.Images.SetKeyName(210, "forward_blue.png");
            ilstExtendedSmall.Images.SetKeyName(211, "forward_green.png");
            ilstExtendedSmall.Images.SetKeyName(212, "forward_red.png");
            ilstExtendedSmall.Images.SetKeyName(213, "forward_orange.png");
            ilstExtendedSmall.Images.SetKeyName(214, "back_blue.png");
            ilstExtendedSmall.Images.SetKeyName(215, "back_red.png");
            ilstExtendedSmall.Images.SetKeyName(216, "back_green.png");
            ilstExtendedSmall.Images.SetKeyName(217, "back_orange.png");
            ilstExtendedSmall.Images.SetKeyName(218, "TargetGroup---blue.png");
            ilstExtendedSmall.Images.SetKeyName(219, "TargetGroup---green.png");
            ilstExtendedSmall.Images.SetKeyName(220, "TargetGroup---orange.png");
            ilstExtendedSmall.Images.SetKeyName(221, "institution_16x16.png");
            ilstExtendedSmall.Images.SetKeyName(222, "user_16x16.png");
            ilstExtendedSmall.Images.SetKeyName(223, "Sign_PDF.png");
            ilstExtendedSmall.Images.SetKeyName(224, "add_blueback.png");
            ilstExtendedSmall.Images.SetKeyName(225, "at_blue.png");
            ilstExtendedSmall.Images.SetKeyName(226, "at_green.png");
            ilstExtendedSmall.Images.SetKeyName(227, "at_orange.png");
            ilstExtendedSmall.Images.SetKeyName(228, "at_red.png");
            ilstExtendedSmall.Images.SetKeyName(229, "search");
            ilstExtendedSmall.Images.SetKeyName(230, "nacist_ares");
            ilstExtendedSmall.Images.SetKeyName(231, "ABD_Vad.png");
            ilstExtendedSmall.Images.SetKeyName(232, "Abono_Especial.png");
            ilstExtendedSmall.Images.SetKeyName(233, "Campana_Velnevan.png");
            ilstExtendedSmall.Images.SetKeyName(234, "CE_ABD.png");
            ilstExtendedSmall.Images.SetKeyName(235, "CI_ESP.png");
            ilstExtendedSmall.Images.SetKeyName(236, "Conquista.png");
            ilstExtendedSmall.Images.SetKeyName(237, "Fide_10.png");
            ilstExtendedSmall.Images.SetKeyName(238, "Lanzamiento.png");
            ilstExtendedSmall.Images.SetKeyName(239, "OTC.png");
            ilstExtendedSmall.Images.SetKeyName(240, "P_Especial.png");
            ilstExtendedSmall.Images.SetKeyName(241, "Clonar.png");
            ilstExtendedSmall.Images.SetKeyName(242, "Enviar_Bloqueado.png");
            ilstExtendedSmall.Images.SetKeyName(243, "Enviar_Bloqueados.png");
            ilstExtendedSmall.Images.SetKeyName(244, "Enviar_Edicom.png");
            ilstExtendedSmall.Images.SetKeyName(245, "Enviar_Oracle.png");
            ilstExtendedSmall.Images.SetKeyName(246, "Envio_Cliente.png");
            ilstExtendedSmall.Images.SetKeyName(247, "Enviar_Mayorista.png");
            ilstExtendedSmall.Images.SetKeyName(248, "Enviar_Hoja_Pedido.png");
            // 
            // ilstExtendedLarge
            // 
            ilstExtendedLarge.ColorDepth = ColorDepth.Depth32Bit;
            ilstExtendedLarge.ImageStream = (ImageListStreamer) resources.GetObject("ilstExtendedLarge.ImageStream");
            ilstExtendedLarge.TransparentColor = System.Drawing.Color.Transparent;
            ilstExtendedLarge.Images.SetKeyName(0, "history.png");
            ilstExtendedLarge.Images.SetKeyName(1, "Pridat-osobu-do-instituce.png");
            ilstExtendedLarge.Images.SetKeyName(2, "Zmena-instituce.png");
            ilstExtendedLarge.Images.SetKeyName(3, "AddInstitution");
            ilstExtendedLarge.Images.SetKeyName(4, "AddPerson");
            ilstExtendedLarge.Images.SetKeyName(5, "CloseWarehouse");
            ilstExtendedLarge.Images.SetKeyName(6, "Delete");
            ilstExtendedLarge.Images.SetKeyName(7, "DeleteInstitution");
            ilstExtendedLarge.Images.SetKeyName(8, "DeletePerson");
            ilstExtendedLarge.Images.SetKeyName(9, "Inventory");
            ilstExtendedLarge.Images.SetKeyName(10, "ModifyInstitutionParametres");
            ilstExtendedLarge.Images.SetKeyName(11, "ModifyInstitutionUnit");
            ilstExtendedLarge.Images.SetKeyName(12, "ModifyPerson");
            ilstExtendedLarge.Images.SetKeyName(13, "ModifyPersonAddWorkplace");
            ilstExtendedLarge.Images.SetKeyName(14, "ModifyPersonParametres");
            ilstExtendedLarge.Images.SetKeyName(15, "MultiTransfer");
            ilstExtendedLarge.Images.SetKeyName(16, "NewInstitution");
            ilstExtendedLarge.Images.SetKeyName(17, "NewInstitutionUnit");
            ilstExtendedLarge.Images.SetKeyName(18, "NewPerson");
            ilstExtendedLarge.Images.SetKeyName(19, "ReportDuplicityInstitution");
            ilstExtendedLarge.Images.SetKeyName(20, "ReportDuplicityPerson");
            ilstExtendedLarge.Images.SetKeyName(21, "ReportMissingSales");
            ilstExtendedLarge.Images.SetKeyName(22, "Transfer");
            ilstExtendedLarge.Images.SetKeyName(23, "ADMINISTRATION");
            ilstExtendedLarge.Images.SetKeyName(24, "ASMMEET");
            ilstExtendedLarge.Images.SetKeyName(25, "BIALASOBOTA");
            ilstExtendedLarge.Images.SetKeyName(26, "CALLCENTERCONTACT");
            ilstExtendedLarge.Images.SetKeyName(27, "CARSERVICE");
            ilstExtendedLarge.Images.SetKeyName(28, "CONGRESS");
            ilstExtendedLarge.Images.SetKeyName(29, "CUSTOMER_CALL");
            ilstExtendedLarge.Images.SetKeyName(30, "CYCLEMEET");
            ilstExtendedLarge.Images.SetKeyName(31, "DIETY_BREAKFAST");
            ilstExtendedLarge.Images.SetKeyName(32, "DIETY_LUNCHDINNER");
            ilstExtendedLarge.Images.SetKeyName(33, "DIETY_WHOLEDAY");
            ilstExtendedLarge.Images.SetKeyName(34, "DISTRIBUTORVISIT");
            ilstExtendedLarge.Images.SetKeyName(35, "DOUBLEVISIT");
            ilstExtendedLarge.Images.SetKeyName(36, "DV-ASSESSMENT");
            ilstExtendedLarge.Images.SetKeyName(37, "DV-SUMMARY");
            ilstExtendedLarge.Images.SetKeyName(38, "EMPLOYEEOBSTRUCTION");
            ilstExtendedLarge.Images.SetKeyName(39, "error48.png");
            ilstExtendedLarge.Images.SetKeyName(40, "EXCUSEDABSENCES");
            ilstExtendedLarge.Images.SetKeyName(41, "FAMILY_SICK_DAY");
            ilstExtendedLarge.Images.SetKeyName(42, "ILLNESS");
            ilstExtendedLarge.Images.SetKeyName(43, "ILLNESS_NO_PN");
            ilstExtendedLarge.Images.SetKeyName(44, "KADAY");
            ilstExtendedLarge.Images.SetKeyName(45, "LUNCH_CLIENT");
            ilstExtendedLarge.Images.SetKeyName(46, "MATERNITY_LEAVE");
            ilstExtendedLarge.Images.SetKeyName(47, "MEETING");
            ilstExtendedLarge.Images.SetKeyName(48, "MEETINGFY");
            ilstExtendedLarge.Images.SetKeyName(49, "MEETINGRE");
            ilstExtendedLarge.Images.SetKeyName(50, "MONTHLY_REPORT");
            ilstExtendedLarge.Images.SetKeyName(51, "NURSE_VISIT");
            ilstExtendedLarge.Images.SetKeyName(52, "OCR");
            ilstExtendedLarge.Images.SetKeyName(53, "OFFICE");
            ilstExtendedLarge.Images.SetKeyName(54, "OFFVISIT_ACTIVITY");
            ilstExtendedLarge.Images.SetKeyName(55, "ok48.png");
            ilstExtendedLarge.Images.SetKeyName(56, "OPERATION_ACCIDENT");
            ilstExtendedLarge.Images.SetKeyName(57, "OTHER");
            ilstExtendedLarge.Images.SetKeyName(58, "OTHER_ABSENCE");
            ilstExtendedLarge.Images.SetKeyName(59, "PARAGRAF");
            ilstExtendedLarge.Images.SetKeyName(60, "question48.png");
            ilstExtendedLarge.Images.SetKeyName(61, "refresh48.png");
            ilstExtendedLarge.Images.SetKeyName(62, "ROADTIME");
            ilstExtendedLarge.Images.SetKeyName(63, "SALESMARKETING");
            ilstExtendedLarge.Images.SetKeyName(64, "SELFSTUDY");
            ilstExtendedLarge.Images.SetKeyName(65, "SEMINARY");
            ilstExtendedLarge.Images.SetKeyName(66, "SEMINARY_DOCTOR");
            ilstExtendedLarge.Images.SetKeyName(67, "SEMINARY_PHARMACY");
            ilstExtendedLarge.Images.SetKeyName(68, "SEMINARYSM");
            ilstExtendedLarge.Images.SetKeyName(69, "SERVICEVISITINST");
            ilstExtendedLarge.Images.SetKeyName(70, "SERVICEVISITPERSON");
            ilstExtendedLarge.Images.SetKeyName(71, "SICKDAY");
            ilstExtendedLarge.Images.SetKeyName(72, "SPECIALIZED_SEMINARY");
            ilstExtendedLarge.Images.SetKeyName(73, "TIMECOMPBS");
            ilstExtendedLarge.Images.SetKeyName(74, "TIMECOMPENS");
            ilstExtendedLarge.Images.SetKeyName(75, "TRAINING");
            ilstExtendedLarge.Images.SetKeyName(76, "TRAINING_ATTEND");
            ilstExtendedLarge.Images.SetKeyName(77, "TRIPLVISIT");
            ilstExtendedLarge.Images.SetKeyName(78, "UL");
            ilstExtendedLarge.Images.SetKeyName(79, "VACATION");
            ilstExtendedLarge.Images.SetKeyName(80, "VISITINST");
            ilstExtendedLarge.Images.SetKeyName(81, "VISITPERS");
            ilstExtendedLarge.Images.SetKeyName(82, "VISITPERSON-ADVER");
            ilstExtendedLarge.Images.SetKeyName(83, "VISITPERSON-OTHER");
            ilstExtendedLarge.Images.SetKeyName(84, "DeleteWorkplace");
            ilstExtendedLarge.Images.SetKeyName(85, "NOTIFY_ERR");
            ilstExtendedLarge.Images.SetKeyName(86, "NOTIFY_OK");
            ilstExtendedLarge.Images.SetKeyName(87, "NOTIFY_WARN");
            ilstExtendedLarge.Images.SetKeyName(88, "NOTIFY_ERR_BLACK");
            ilstExtendedLarge.Images.SetKeyName(89, "NOTIFY_OK_BLACK");
            ilstExtendedLarge.Images.SetKeyName(90, "NOTIFY_WARN_BLACK");
            ilstExtendedLarge.Images.SetKeyName(91, "NOTIFY_ACTION_BLACKAAA");
            ilstExtendedLarge.Images.SetKeyName(92, "NOTIFY_ACTION");
            ilstExtendedLarge.Images.SetKeyName(93, "NOTIFY_ACTION_BLACK");
            // 
            // ImageListFRM
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(332, 304);
            Margin = new Padding(4);
            Name = "ImageListFRM";
            Text = "ImageListFRM";
            ResumeLayout(false);
        }
    }
}
