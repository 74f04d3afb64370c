#pragma warning disable 1591

namespace MideRo {
	
	
	/// <summary>
	///  This should not be used. It is only here to allow the designer to work with this file.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues() {
			global::Gcm.Client.Resource.String.library_name = global::MideRo.Resource.String.library_name;
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040000
			public const int FadeIn = 2130968576;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010001
			public const int cameraBearing = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int cameraTargetLat = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int cameraTargetLng = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int cameraTilt = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int cameraZoom = 2130771973;
			
			// aapt resource value: 0x7f010000
			public const int mapType = 2130771968;
			
			// aapt resource value: 0x7f010006
			public const int uiCompass = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int uiRotateGestures = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int uiScrollGestures = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int uiTiltGestures = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int uiZoomControls = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int uiZoomGestures = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int useViewLifecycle = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int zOrderOnTop = 2130771981;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f060009
			public const int common_action_bar_splitter = 2131099657;
			
			// aapt resource value: 0x7f060000
			public const int common_signin_btn_dark_text_default = 2131099648;
			
			// aapt resource value: 0x7f060002
			public const int common_signin_btn_dark_text_disabled = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int common_signin_btn_dark_text_focused = 2131099651;
			
			// aapt resource value: 0x7f060001
			public const int common_signin_btn_dark_text_pressed = 2131099649;
			
			// aapt resource value: 0x7f060008
			public const int common_signin_btn_default_background = 2131099656;
			
			// aapt resource value: 0x7f060004
			public const int common_signin_btn_light_text_default = 2131099652;
			
			// aapt resource value: 0x7f060006
			public const int common_signin_btn_light_text_disabled = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int common_signin_btn_light_text_focused = 2131099655;
			
			// aapt resource value: 0x7f060005
			public const int common_signin_btn_light_text_pressed = 2131099653;
			
			// aapt resource value: 0x7f06000a
			public const int common_signin_btn_text_dark = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int common_signin_btn_text_light = 2131099659;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int blank = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int bubble_yellow = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int common_signin_btn_icon_dark = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int common_signin_btn_icon_disabled_dark = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int common_signin_btn_icon_disabled_focus_dark = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int common_signin_btn_icon_disabled_focus_light = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int common_signin_btn_icon_disabled_light = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int common_signin_btn_icon_focus_dark = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int common_signin_btn_icon_focus_light = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int common_signin_btn_icon_light = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int common_signin_btn_icon_normal_dark = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int common_signin_btn_icon_normal_light = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int common_signin_btn_icon_pressed_dark = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int common_signin_btn_icon_pressed_light = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int common_signin_btn_text_dark = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int common_signin_btn_text_disabled_dark = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int common_signin_btn_text_disabled_focus_dark = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int common_signin_btn_text_disabled_focus_light = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int common_signin_btn_text_disabled_light = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int common_signin_btn_text_focus_dark = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int common_signin_btn_text_focus_light = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int common_signin_btn_text_light = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int common_signin_btn_text_normal_dark = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int common_signin_btn_text_normal_light = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int common_signin_btn_text_pressed_dark = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int common_signin_btn_text_pressed_light = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int facebook_logo = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int ic_plusone_medium_off_client = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int ic_plusone_small_off_client = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int ic_plusone_standard_off_client = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int ic_plusone_tall_off_client = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int Icon = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int mainicon_spacer = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int rounded_edges = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int splash = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int twitter_logo = 2130837539;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f070019
			public const int AboutLinkButton = 2131165209;
			
			// aapt resource value: 0x7f07000e
			public const int ButtonBuy = 2131165198;
			
			// aapt resource value: 0x7f07003f
			public const int ButtonPostFanwall = 2131165247;
			
			// aapt resource value: 0x7f07002b
			public const int ButtonSongBuy = 2131165227;
			
			// aapt resource value: 0x7f07004f
			public const int IconTitleIcon = 2131165263;
			
			// aapt resource value: 0x7f070050
			public const int IconTitleTitle = 2131165264;
			
			// aapt resource value: 0x7f07005c
			public const int MusicPlayerBackground = 2131165276;
			
			// aapt resource value: 0x7f070062
			public const int MusicTime = 2131165282;
			
			// aapt resource value: 0x7f070061
			public const int MusicTitle = 2131165281;
			
			// aapt resource value: 0x7f070067
			public const int NewsMessageDate = 2131165287;
			
			// aapt resource value: 0x7f070066
			public const int NewsMessageTitle = 2131165286;
			
			// aapt resource value: 0x7f070018
			public const int aboutText = 2131165208;
			
			// aapt resource value: 0x7f070014
			public const int bioTextSpacer = 2131165204;
			
			// aapt resource value: 0x7f070022
			public const int bio_Scrollview = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int bio_image = 2131165219;
			
			// aapt resource value: 0x7f070016
			public const int bio_titlebar = 2131165206;
			
			// aapt resource value: 0x7f070024
			public const int biotext = 2131165220;
			
			// aapt resource value: 0x7f070017
			public const int biotitle = 2131165207;
			
			// aapt resource value: 0x7f070044
			public const int buttonBarTabs = 2131165252;
			
			// aapt resource value: 0x7f070056
			public const int checkmark_team = 2131165270;
			
			// aapt resource value: 0x7f07005d
			public const int closeMusicPlayer = 2131165277;
			
			// aapt resource value: 0x7f070063
			public const int closedplayer = 2131165283;
			
			// aapt resource value: 0x7f070033
			public const int collectionEntry_arrow = 2131165235;
			
			// aapt resource value: 0x7f070031
			public const int collectionEntry_icon = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int collectionEntry_title = 2131165234;
			
			// aapt resource value: 0x7f07002f
			public const int collectionEnty_background = 2131165231;
			
			// aapt resource value: 0x7f070037
			public const int commentCounter = 2131165239;
			
			// aapt resource value: 0x7f070051
			public const int commentInputField = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int commentPostButton = 2131165266;
			
			// aapt resource value: 0x7f070074
			public const int commentspart = 2131165300;
			
			// aapt resource value: 0x7f07004c
			public const int dropShadow = 2131165260;
			
			// aapt resource value: 0x7f070030
			public const int entryImageContainer = 2131165232;
			
			// aapt resource value: 0x7f07000b
			public const int eventInfoAdress = 2131165195;
			
			// aapt resource value: 0x7f07000d
			public const int eventInfoButtonBuyLayout = 2131165197;
			
			// aapt resource value: 0x7f07000a
			public const int eventInfoDate = 2131165194;
			
			// aapt resource value: 0x7f070013
			public const int eventInfoDescription = 2131165203;
			
			// aapt resource value: 0x7f07000c
			public const int eventInfoLocation = 2131165196;
			
			// aapt resource value: 0x7f070007
			public const int eventInfoPicture = 2131165191;
			
			// aapt resource value: 0x7f070009
			public const int eventInfoTitle = 2131165193;
			
			// aapt resource value: 0x7f070005
			public const int eventInfoTopBox = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int eventInfoTopBoxLeft = 2131165190;
			
			// aapt resource value: 0x7f070008
			public const int eventInfoTopBoxRight = 2131165192;
			
			// aapt resource value: 0x7f070027
			public const int eventInfoTopBoxleft = 2131165223;
			
			// aapt resource value: 0x7f070011
			public const int event_content_view = 2131165201;
			
			// aapt resource value: 0x7f070010
			public const int event_info_horizontalline = 2131165200;
			
			// aapt resource value: 0x7f07001c
			public const int facebookLogOutButton = 2131165212;
			
			// aapt resource value: 0x7f07001a
			public const int facebookLogoSmall = 2131165210;
			
			// aapt resource value: 0x7f070035
			public const int fanDateAndName = 2131165237;
			
			// aapt resource value: 0x7f070039
			public const int fanMessageText = 2131165241;
			
			// aapt resource value: 0x7f070038
			public const int fanMessageText_container = 2131165240;
			
			// aapt resource value: 0x7f070034
			public const int fanPostImage = 2131165236;
			
			// aapt resource value: 0x7f070036
			public const int fanleftcounter = 2131165238;
			
			// aapt resource value: 0x7f07003a
			public const int fanleftspacer = 2131165242;
			
			// aapt resource value: 0x7f07003e
			public const int fillerAboveFanwallTop = 2131165246;
			
			// aapt resource value: 0x7f07006c
			public const int gridview = 2131165292;
			
			// aapt resource value: 0x7f07002c
			public const int headerImage = 2131165228;
			
			// aapt resource value: 0x7f070021
			public const int horizontal_line = 2131165217;
			
			// aapt resource value: 0x7f070000
			public const int hybrid = 2131165184;
			
			// aapt resource value: 0x7f070075
			public const int imageViewSplash = 2131165301;
			
			// aapt resource value: 0x7f070040
			public const int likeContent = 2131165248;
			
			// aapt resource value: 0x7f07001d
			public const int line = 2131165213;
			
			// aapt resource value: 0x7f070025
			public const int linearLayout1 = 2131165221;
			
			// aapt resource value: 0x7f07002d
			public const int linearLayout2 = 2131165229;
			
			// aapt resource value: 0x7f0700a5
			public const int linkProgress = 2131165349;
			
			// aapt resource value: 0x7f070041
			public const int listContainer = 2131165249;
			
			// aapt resource value: 0x7f070055
			public const int list_item_entry_title = 2131165269;
			
			// aapt resource value: 0x7f070054
			public const int listitemcheckedback = 2131165268;
			
			// aapt resource value: 0x7f07003c
			public const int listview_title = 2131165244;
			
			// aapt resource value: 0x7f07003b
			public const int listview_titlebar = 2131165243;
			
			// aapt resource value: 0x7f07004a
			public const int listview_topimage = 2131165258;
			
			// aapt resource value: 0x7f07001b
			public const int logTextFacebook = 2131165211;
			
			// aapt resource value: 0x7f07001f
			public const int logTextTwitter = 2131165215;
			
			// aapt resource value: 0x7f070059
			public const int mainActivityWall = 2131165273;
			
			// aapt resource value: 0x7f07004e
			public const int mainHomeScreenLayout = 2131165262;
			
			// aapt resource value: 0x7f07005a
			public const int mainView = 2131165274;
			
			// aapt resource value: 0x7f07004d
			public const int mainscroll = 2131165261;
			
			// aapt resource value: 0x7f070015
			public const int map = 2131165205;
			
			// aapt resource value: 0x7f070026
			public const int mediaInfoTopBox = 2131165222;
			
			// aapt resource value: 0x7f07004b
			public const int menu_image = 2131165259;
			
			// aapt resource value: 0x7f07005b
			public const int music_player_fragment = 2131165275;
			
			// aapt resource value: 0x7f07006d
			public const int myViewPager = 2131165293;
			
			// aapt resource value: 0x7f070069
			public const int newsComments = 2131165289;
			
			// aapt resource value: 0x7f070068
			public const int newsviewer_description = 2131165288;
			
			// aapt resource value: 0x7f070065
			public const int newsviewer_image = 2131165285;
			
			// aapt resource value: 0x7f070001
			public const int none = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int normal = 2131165186;
			
			// aapt resource value: 0x7f070064
			public const int openButton = 2131165284;
			
			// aapt resource value: 0x7f07006a
			public const int photogrid_bar = 2131165290;
			
			// aapt resource value: 0x7f07006b
			public const int photogrid_bar_title = 2131165291;
			
			// aapt resource value: 0x7f07002a
			public const int playButtonSongPage = 2131165226;
			
			// aapt resource value: 0x7f070076
			public const int progressBar1 = 2131165302;
			
			// aapt resource value: 0x7f070070
			public const int progressBarImage = 2131165296;
			
			// aapt resource value: 0x7f07003d
			public const int reactionMessageView = 2131165245;
			
			// aapt resource value: 0x7f070003
			public const int satellite = 2131165187;
			
			// aapt resource value: 0x7f070012
			public const int scrollView1 = 2131165202;
			
			// aapt resource value: 0x7f070057
			public const int section_backgroundbar = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int section_title = 2131165272;
			
			// aapt resource value: 0x7f07000f
			public const int showTheMap = 2131165199;
			
			// aapt resource value: 0x7f07006f
			public const int singleImageImageview = 2131165295;
			
			// aapt resource value: 0x7f07006e
			public const int singlephotolayout = 2131165294;
			
			// aapt resource value: 0x7f07005f
			public const int skipMusicPlayer = 2131165279;
			
			// aapt resource value: 0x7f070028
			public const int songImage = 2131165224;
			
			// aapt resource value: 0x7f07002e
			public const int songInfoDescription = 2131165230;
			
			// aapt resource value: 0x7f070029
			public const int songInfoTitle = 2131165225;
			
			// aapt resource value: 0x7f070060
			public const int songprogress = 2131165280;
			
			// aapt resource value: 0x7f07008f
			public const int sportMatchDetailsLine = 2131165327;
			
			// aapt resource value: 0x7f070099
			public const int standing_line_bottom = 2131165337;
			
			// aapt resource value: 0x7f07005e
			public const int startMusicPlayer = 2131165278;
			
			// aapt resource value: 0x7f070048
			public const int tab_button_four = 2131165256;
			
			// aapt resource value: 0x7f070045
			public const int tab_button_one = 2131165253;
			
			// aapt resource value: 0x7f070047
			public const int tab_button_three = 2131165255;
			
			// aapt resource value: 0x7f070046
			public const int tab_button_two = 2131165254;
			
			// aapt resource value: 0x7f070049
			public const int tabbedview_content = 2131165257;
			
			// aapt resource value: 0x7f070043
			public const int tabbedview_title = 2131165251;
			
			// aapt resource value: 0x7f070042
			public const int tabbedview_titlebar = 2131165250;
			
			// aapt resource value: 0x7f07009b
			public const int teamsButton = 2131165339;
			
			// aapt resource value: 0x7f07009a
			public const int teams_linear = 2131165338;
			
			// aapt resource value: 0x7f070004
			public const int terrain = 2131165188;
			
			// aapt resource value: 0x7f070053
			public const int textView1 = 2131165267;
			
			// aapt resource value: 0x7f07009c
			public const int titelbar_standen = 2131165340;
			
			// aapt resource value: 0x7f07009d
			public const int twitMessageBack = 2131165341;
			
			// aapt resource value: 0x7f07009e
			public const int twitPicLayout = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int twitterDisplayPic = 2131165343;
			
			// aapt resource value: 0x7f070020
			public const int twitterLogOutButton = 2131165216;
			
			// aapt resource value: 0x7f07001e
			public const int twitterLogoSmall = 2131165214;
			
			// aapt resource value: 0x7f0700a1
			public const int twitterMessageMessage = 2131165345;
			
			// aapt resource value: 0x7f0700a0
			public const int twitterMessageName = 2131165344;
			
			// aapt resource value: 0x7f0700a2
			public const int twitterTime = 2131165346;
			
			// aapt resource value: 0x7f070091
			public const int uitslag_score = 2131165329;
			
			// aapt resource value: 0x7f070090
			public const int uitslag_teamnamen = 2131165328;
			
			// aapt resource value: 0x7f070071
			public const int videoMainContainer = 2131165297;
			
			// aapt resource value: 0x7f070073
			public const int video_thumb_big = 2131165299;
			
			// aapt resource value: 0x7f070072
			public const int video_title = 2131165298;
			
			// aapt resource value: 0x7f070096
			public const int voetbal_standenGL = 2131165334;
			
			// aapt resource value: 0x7f070094
			public const int voetbal_standenGS = 2131165332;
			
			// aapt resource value: 0x7f070095
			public const int voetbal_standenGW = 2131165333;
			
			// aapt resource value: 0x7f070098
			public const int voetbal_standenPN = 2131165336;
			
			// aapt resource value: 0x7f070092
			public const int voetbal_standenPositie = 2131165330;
			
			// aapt resource value: 0x7f070093
			public const int voetbal_standenTeamNaam = 2131165331;
			
			// aapt resource value: 0x7f070097
			public const int voetbal_standenVL = 2131165335;
			
			// aapt resource value: 0x7f0700a6
			public const int webview = 2131165350;
			
			// aapt resource value: 0x7f0700a4
			public const int webviewTitle = 2131165348;
			
			// aapt resource value: 0x7f0700a3
			public const int webview_titlebar = 2131165347;
			
			// aapt resource value: 0x7f07007d
			public const int wedstrijdDetailsAanvang = 2131165309;
			
			// aapt resource value: 0x7f07007f
			public const int wedstrijdDetailsAanvangData = 2131165311;
			
			// aapt resource value: 0x7f07007e
			public const int wedstrijdDetailsAanvangText = 2131165310;
			
			// aapt resource value: 0x7f070089
			public const int wedstrijdDetailsAfgelast = 2131165321;
			
			// aapt resource value: 0x7f07008b
			public const int wedstrijdDetailsAfgelastData = 2131165323;
			
			// aapt resource value: 0x7f07008a
			public const int wedstrijdDetailsAfgelastText = 2131165322;
			
			// aapt resource value: 0x7f070079
			public const int wedstrijdDetailsDatum = 2131165305;
			
			// aapt resource value: 0x7f07008c
			public const int wedstrijdDetailsInfo = 2131165324;
			
			// aapt resource value: 0x7f07008e
			public const int wedstrijdDetailsInfoData = 2131165326;
			
			// aapt resource value: 0x7f07008d
			public const int wedstrijdDetailsInfoText = 2131165325;
			
			// aapt resource value: 0x7f070086
			public const int wedstrijdDetailsScheids = 2131165318;
			
			// aapt resource value: 0x7f070088
			public const int wedstrijdDetailsScheidsData = 2131165320;
			
			// aapt resource value: 0x7f070087
			public const int wedstrijdDetailsScheidsText = 2131165319;
			
			// aapt resource value: 0x7f070078
			public const int wedstrijdDetailsTeams = 2131165304;
			
			// aapt resource value: 0x7f070077
			public const int wedstrijdDetailsTitle = 2131165303;
			
			// aapt resource value: 0x7f070083
			public const int wedstrijdDetailsVeld = 2131165315;
			
			// aapt resource value: 0x7f070085
			public const int wedstrijdDetailsVeldData = 2131165317;
			
			// aapt resource value: 0x7f070084
			public const int wedstrijdDetailsVeldText = 2131165316;
			
			// aapt resource value: 0x7f07007a
			public const int wedstrijdDetailsVertrek = 2131165306;
			
			// aapt resource value: 0x7f07007c
			public const int wedstrijdDetailsVertrekData = 2131165308;
			
			// aapt resource value: 0x7f07007b
			public const int wedstrijdDetailsVertrekText = 2131165307;
			
			// aapt resource value: 0x7f070080
			public const int wedstrijdDetailsWedstrijd = 2131165312;
			
			// aapt resource value: 0x7f070082
			public const int wedstrijdDetailsWedstrijdData = 2131165314;
			
			// aapt resource value: 0x7f070081
			public const int wedstrijdDetailsWedstrijdText = 2131165313;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f030000
			public const int AgendaEventInfo = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int AgendaEventMap = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int AppInfoAbout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int AppInfoAccounts = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int BannerLayout = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int BiographyScreen = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int CollectionInfoView = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int CollectionListEntry = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int CommentLeft = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int FanwallList = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int FanwallListParent = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int GeneralTabbedView = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int GenericListTopImage = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int GenericListView = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int HomeScreen = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int IconTitle = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int InputComment = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int ListItem = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int ListItemCheckbox = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int ListSectionHeader = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int MainActivity = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int MusicPlayer = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int NewsViewer = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int PhotoGridOverview = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int PhotoViewpager = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int SinglePhotoView = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int SingleVideoOverview = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int Splash = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int SportMatchDetails = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int SportResultEntry = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int SportStandings = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int SportTeamsListView = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int StandenListView = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int TwitterMessage = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int WebviewFragment = 2130903074;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f050002
			public const int appID = 2131034114;
			
			// aapt resource value: 0x7f050001
			public const int app_name = 2131034113;
			
			// aapt resource value: 0x7f050019
			public const int auth_client_needs_enabling_title = 2131034137;
			
			// aapt resource value: 0x7f05001a
			public const int auth_client_needs_installation_title = 2131034138;
			
			// aapt resource value: 0x7f05001b
			public const int auth_client_needs_update_title = 2131034139;
			
			// aapt resource value: 0x7f05001c
			public const int auth_client_play_services_err_notification_msg = 2131034140;
			
			// aapt resource value: 0x7f05001d
			public const int auth_client_requested_by_msg = 2131034141;
			
			// aapt resource value: 0x7f050018
			public const int auth_client_using_bad_version_title = 2131034136;
			
			// aapt resource value: 0x7f05000b
			public const int common_google_play_services_enable_button = 2131034123;
			
			// aapt resource value: 0x7f05000a
			public const int common_google_play_services_enable_text = 2131034122;
			
			// aapt resource value: 0x7f050009
			public const int common_google_play_services_enable_title = 2131034121;
			
			// aapt resource value: 0x7f050008
			public const int common_google_play_services_install_button = 2131034120;
			
			// aapt resource value: 0x7f050006
			public const int common_google_play_services_install_text_phone = 2131034118;
			
			// aapt resource value: 0x7f050007
			public const int common_google_play_services_install_text_tablet = 2131034119;
			
			// aapt resource value: 0x7f050005
			public const int common_google_play_services_install_title = 2131034117;
			
			// aapt resource value: 0x7f050011
			public const int common_google_play_services_invalid_account_text = 2131034129;
			
			// aapt resource value: 0x7f050010
			public const int common_google_play_services_invalid_account_title = 2131034128;
			
			// aapt resource value: 0x7f05000f
			public const int common_google_play_services_network_error_text = 2131034127;
			
			// aapt resource value: 0x7f05000e
			public const int common_google_play_services_network_error_title = 2131034126;
			
			// aapt resource value: 0x7f050012
			public const int common_google_play_services_unknown_issue = 2131034130;
			
			// aapt resource value: 0x7f050014
			public const int common_google_play_services_unsupported_text = 2131034132;
			
			// aapt resource value: 0x7f050013
			public const int common_google_play_services_unsupported_title = 2131034131;
			
			// aapt resource value: 0x7f050015
			public const int common_google_play_services_update_button = 2131034133;
			
			// aapt resource value: 0x7f05000d
			public const int common_google_play_services_update_text = 2131034125;
			
			// aapt resource value: 0x7f05000c
			public const int common_google_play_services_update_title = 2131034124;
			
			// aapt resource value: 0x7f050016
			public const int common_signin_button_text = 2131034134;
			
			// aapt resource value: 0x7f050017
			public const int common_signin_button_text_long = 2131034135;
			
			// aapt resource value: 0x7f050004
			public const int empty_list = 2131034116;
			
			// aapt resource value: 0x7f050003
			public const int gcm_sender = 2131034115;
			
			// aapt resource value: 0x7f050000
			public const int hello = 2131034112;
			
			// aapt resource value: 0x7f05001e
			public const int library_name = 2131034142;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] MapAttrs = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			// aapt resource value: 1
			public const int MapAttrs_cameraBearing = 1;
			
			// aapt resource value: 2
			public const int MapAttrs_cameraTargetLat = 2;
			
			// aapt resource value: 3
			public const int MapAttrs_cameraTargetLng = 3;
			
			// aapt resource value: 4
			public const int MapAttrs_cameraTilt = 4;
			
			// aapt resource value: 5
			public const int MapAttrs_cameraZoom = 5;
			
			// aapt resource value: 0
			public const int MapAttrs_mapType = 0;
			
			// aapt resource value: 6
			public const int MapAttrs_uiCompass = 6;
			
			// aapt resource value: 7
			public const int MapAttrs_uiRotateGestures = 7;
			
			// aapt resource value: 8
			public const int MapAttrs_uiScrollGestures = 8;
			
			// aapt resource value: 9
			public const int MapAttrs_uiTiltGestures = 9;
			
			// aapt resource value: 10
			public const int MapAttrs_uiZoomControls = 10;
			
			// aapt resource value: 11
			public const int MapAttrs_uiZoomGestures = 11;
			
			// aapt resource value: 12
			public const int MapAttrs_useViewLifecycle = 12;
			
			// aapt resource value: 13
			public const int MapAttrs_zOrderOnTop = 13;
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
