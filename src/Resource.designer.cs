#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesigner("Mobile_Reviewer.Resource", IsApplication = true)]

namespace Mobile_Reviewer {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource {
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public partial class Drawable
		{

			// aapt resource value: 0x7f070000
			public const int circle_a = 2131165184;

			// aapt resource value: 0x7f070001
			public const int circle_b = 2131165185;

			// aapt resource value: 0x7f070002
			public const int circle_c = 2131165186;

			// aapt resource value: 0x7f070003
			public const int circle_correct = 2131165187;

			// aapt resource value: 0x7f070004
			public const int circle_d = 2131165188;

			// aapt resource value: 0x7f070005
			public const int circle_e = 2131165189;

			// aapt resource value: 0x7f070006
			public const int circle_f = 2131165190;

			// aapt resource value: 0x7f070007
			public const int circle_g = 2131165191;

			// aapt resource value: 0x7f070008
			public const int circle_h = 2131165192;

			// aapt resource value: 0x7f070009
			public const int circle_wrong = 2131165193;

			// aapt resource value: 0x7f07000a
			public const int correct_answer = 2131165194;

			// aapt resource value: 0x7f07000b
			public const int exit = 2131165195;

			// aapt resource value: 0x7f07000c
			public const int ic_correct = 2131165196;

			// aapt resource value: 0x7f07000d
			public const int ic_wrong = 2131165197;

			// aapt resource value: 0x7f07000e
			public const int update = 2131165198;

			// aapt resource value: 0x7f07000f
			public const int wrong_answer = 2131165199;

			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
				// This class is not instantiable.
			}
		}

		public partial class Id
		{

			// aapt resource value: 0x7f0a0000
			public const int action_toolbar = 2131361792;

			// aapt resource value: 0x7f0a0001
			public const int btnFeedback = 2131361793;

			// aapt resource value: 0x7f0a0002
			public const int btnNext = 2131361794;

			// aapt resource value: 0x7f0a0003
			public const int btnOptionA = 2131361795;

			// aapt resource value: 0x7f0a0004
			public const int btnOptionB = 2131361796;

			// aapt resource value: 0x7f0a0005
			public const int btnOptionC = 2131361797;

			// aapt resource value: 0x7f0a0006
			public const int btnOptionD = 2131361798;

			// aapt resource value: 0x7f0a0007
			public const int btnOptionE = 2131361799;

			// aapt resource value: 0x7f0a0008
			public const int btnOptionF = 2131361800;

			// aapt resource value: 0x7f0a0009
			public const int btnOptionG = 2131361801;

			// aapt resource value: 0x7f0a000a
			public const int btnOptionH = 2131361802;

			// aapt resource value: 0x7f0a000b
			public const int btn_AnswerCorrection = 2131361803;

			// aapt resource value: 0x7f0a000c
			public const int btn_Cancel = 2131361804;

			// aapt resource value: 0x7f0a000d
			public const int btn_ExplanationCorrection = 2131361805;

			// aapt resource value: 0x7f0a000e
			public const int btn_FeatureSuggestion = 2131361806;

			// aapt resource value: 0x7f0a000f
			public const int btn_Menu = 2131361807;

			// aapt resource value: 0x7f0a0010
			public const int btn_OK = 2131361808;

			// aapt resource value: 0x7f0a0011
			public const int btn_Others = 2131361809;

			// aapt resource value: 0x7f0a0012
			public const int btn_QuestionCorrection = 2131361810;

			// aapt resource value: 0x7f0a0013
			public const int btn_ResourceSuggestion = 2131361811;

			// aapt resource value: 0x7f0a0014
			public const int btn_Submit = 2131361812;

			// aapt resource value: 0x7f0a0015
			public const int content = 2131361813;

			// aapt resource value: 0x7f0a0016
			public const int imgA = 2131361814;

			// aapt resource value: 0x7f0a0017
			public const int imgAnswer = 2131361815;

			// aapt resource value: 0x7f0a0018
			public const int imgB = 2131361816;

			// aapt resource value: 0x7f0a0019
			public const int imgC = 2131361817;

			// aapt resource value: 0x7f0a001a
			public const int imgD = 2131361818;

			// aapt resource value: 0x7f0a001b
			public const int imgE = 2131361819;

			// aapt resource value: 0x7f0a001c
			public const int imgF = 2131361820;

			// aapt resource value: 0x7f0a001d
			public const int imgG = 2131361821;

			// aapt resource value: 0x7f0a001e
			public const int imgH = 2131361822;

			// aapt resource value: 0x7f0a001f
			public const int img_Icon = 2131361823;

			// aapt resource value: 0x7f0a0020
			public const int img_Picture = 2131361824;

			// aapt resource value: 0x7f0a0021
			public const int input_Details = 2131361825;

			// aapt resource value: 0x7f0a0022
			public const int layoutAnswer = 2131361826;

			// aapt resource value: 0x7f0a0023
			public const int layoutContent = 2131361827;

			// aapt resource value: 0x7f0a0024
			public const int layoutLoad = 2131361828;

			// aapt resource value: 0x7f0a0025
			public const int layoutOptionA = 2131361829;

			// aapt resource value: 0x7f0a0026
			public const int layoutOptionB = 2131361830;

			// aapt resource value: 0x7f0a0027
			public const int layoutOptionC = 2131361831;

			// aapt resource value: 0x7f0a0028
			public const int layoutOptionD = 2131361832;

			// aapt resource value: 0x7f0a0029
			public const int layoutOptionE = 2131361833;

			// aapt resource value: 0x7f0a002a
			public const int layoutOptionF = 2131361834;

			// aapt resource value: 0x7f0a002b
			public const int layoutOptionG = 2131361835;

			// aapt resource value: 0x7f0a002c
			public const int layoutOptionH = 2131361836;

			// aapt resource value: 0x7f0a002d
			public const int layoutRetry = 2131361837;

			// aapt resource value: 0x7f0a002e
			public const int layout_Buttons = 2131361838;

			// aapt resource value: 0x7f0a002f
			public const int layout_Main = 2131361839;

			// aapt resource value: 0x7f0a0030
			public const int layout_content = 2131361840;

			// aapt resource value: 0x7f0a0031
			public const int layout_load = 2131361841;

			// aapt resource value: 0x7f0a0032
			public const int layout_refresh = 2131361842;

			// aapt resource value: 0x7f0a0033
			public const int layout_retry = 2131361843;

			// aapt resource value: 0x7f0a0034
			public const int layout_slider = 2131361844;

			// aapt resource value: 0x7f0a0035
			public const int listview = 2131361845;

			// aapt resource value: 0x7f0a0036
			public const int load = 2131361846;

			// aapt resource value: 0x7f0a0037
			public const int pb_Loading = 2131361847;

			// aapt resource value: 0x7f0a0038
			public const int scrollQuestion = 2131361848;

			// aapt resource value: 0x7f0a0039
			public const int settings_menu_exit = 2131361849;

			// aapt resource value: 0x7f0a003a
			public const int sfChart = 2131361850;

			// aapt resource value: 0x7f0a003b
			public const int toolbar = 2131361851;

			// aapt resource value: 0x7f0a003c
			public const int txtAnswer = 2131361852;

			// aapt resource value: 0x7f0a003d
			public const int txtExplanation = 2131361853;

			// aapt resource value: 0x7f0a003e
			public const int txtItemNo = 2131361854;

			// aapt resource value: 0x7f0a003f
			public const int txtQuestion = 2131361855;

			// aapt resource value: 0x7f0a0040
			public const int txtScore = 2131361856;

			// aapt resource value: 0x7f0a0041
			public const int txt_Details = 2131361857;

			// aapt resource value: 0x7f0a0042
			public const int txt_Error = 2131361858;

			// aapt resource value: 0x7f0a0043
			public const int txt_Message = 2131361859;

			// aapt resource value: 0x7f0a0044
			public const int txt_Name = 2131361860;

			// aapt resource value: 0x7f0a0045
			public const int txt_Rating = 2131361861;

			// aapt resource value: 0x7f0a0046
			public const int txt_Score = 2131361862;

			// aapt resource value: 0x7f0a0047
			public const int txt_Title = 2131361863;

			// aapt resource value: 0x7f0a0048
			public const int txt_items = 2131361864;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
				// This class is not instantiable.
			}
		}

		public partial class Layout
		{

			// aapt resource value: 0x7f0c0000
			public const int Category_Grid_Item = 2131492864;

			// aapt resource value: 0x7f0c0001
			public const int Feedback = 2131492865;

			// aapt resource value: 0x7f0c0002
			public const int Message = 2131492866;

			// aapt resource value: 0x7f0c0003
			public const int Question_Feedback = 2131492867;

			// aapt resource value: 0x7f0c0004
			public const int Score_Activity = 2131492868;

			// aapt resource value: 0x7f0c0005
			public const int activity_main = 2131492869;

			// aapt resource value: 0x7f0c0006
			public const int activity_question = 2131492870;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
				// This class is not instantiable.
			}
		}

		public partial class Menu
		{

			// aapt resource value: 0x7f0d0000
			public const int main_menu = 2131558400;

			// aapt resource value: 0x7f0d0001
			public const int settings_menu = 2131558401;

			// aapt resource value: 0x7f0d0002
			public const int toolbar_workspace = 2131558402;

			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
				// This class is not instantiable.
			}
		}

		public partial class String
		{

			// aapt resource value: 0x7f100000
			public const int app_name = 2131755008;

			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
				// This class is not instantiable.
			}
		}
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace Mobile_Reviewer
{
	// Aapt.exe generated file
	public partial class Resource
	{
		public partial class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute()
			{
				// This class is not instantiable.
			}
		}

		public class Boolean
		{

			// aapt resource value: 0x7f040000
			public const int abc_action_bar_embed_tabs = 2130968576;

			// aapt resource value: 0x7f040001
			public const int abc_config_actionMenuItemAllCaps = 2130968577;

			// aapt resource value: 0x7f040002
			public const int enable_system_alarm_service_default = 2130968578;

			// aapt resource value: 0x7f040003
			public const int enable_system_foreground_service_default = 2130968579;

			// aapt resource value: 0x7f040004
			public const int enable_system_job_service_default = 2130968580;

			// aapt resource value: 0x7f040005
			public const int mtrl_btn_textappearance_all_caps = 2130968581;

			// aapt resource value: 0x7f040006
			public const int workmanager_test_configuration = 2130968582;

			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Boolean()
			{
				// This class is not instantiable.
			}
		}
	}
}
#pragma warning restore 1591

#pragma warning disable 1591

namespace Mobile_Reviewer {
	public partial class Resource {
		public partial class Color {
			// aapt resource value: 0x7f050000
			public const int colorPrimary = 2131034112;

			// aapt resource value: 0x7f050001
			public const int colorPrimaryDark = 2131034113;

			static Color() {
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			private Color() {
			}
		}
	}
}
#pragma warning restore 1591

namespace Mobile_Reviewer
{
    public partial class Resource
    {
        public partial class Style
        {
            // aapt resource value: 0x7f110000
            public const int App_Question = 2131820544;

            // aapt resource value: 0x7f110001
            public const int App_Splash = 2131820545;

            // aapt resource value: 0x7f110002
            public const int AppTheme_NoActionBar = 2131820546;

            static Style()
            {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            private Style()
            {
            }
        }
    }
}

#pragma warning disable 1591

namespace Mobile_Reviewer {
	
	
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f130000
			public const int image_share_filepaths = 2131951616;
			
			// aapt resource value: 0x7f130001
			public const int xamarin_essentials_fileprovider_file_paths = 2131951617;
			
			static Xml() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
