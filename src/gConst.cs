/// <summary>
/// Serves as a static lookup of the game's on-screen text and integer settings, keyed by string
/// ids. getText walks a chain of equality checks and returns the first matching string, splicing in
/// the caller's str or i where a template needs them. The shorter overloads fill the missing
/// arguments with an empty string and zeros, then delegate to the full overload. Several texts call
/// getInt, so changing a reward or pack size there changes the matching message without editing the
/// text. Unknown ids yield string.Empty from getText and -1 from getInt, and no state is kept
/// between calls.
/// </summary>
public class gConst{
	/// <summary>
	/// Has nothing to set up: every member is static, so callers use gConst.getText and
	/// gConst.getInt without creating an instance.
	/// </summary>
	public gConst() {
	}
	
	/// <summary>
	/// Suits templates that take a name, such as S_ID_KEY_DOOR or S_NEW_ACHIEVE; the number slot
	/// becomes 0, so an id that also prints i would show 0.
	/// </summary>
	public  static string getText(string id, string str){
		return getText(id,str,0,0);
	}
	
	/// <summary>
	/// Suits fixed labels; any template that prints i gets 0 here, so getText("S_IGM_TITLE") gives
	/// "Level 0 - PAUSED".
	/// </summary>
	public static string getText(string id){
		return getText(id,string.Empty,0,0);
	}
	
	/// <summary>
	/// Fills the number slot; for example getText("S_XP_NEED", 300) reaches the full overload with
	/// i = 300 and returns "You need 300 XP points to open this door!".
	/// </summary>
	public  static string getText(string id, int i){
		return getText(id,string.Empty,i,0);
	}
	
	
	/// <summary>
	/// Compares id against each key in turn with the string == operator, which is ordinal and
	/// case-sensitive, and returns on the first hit. A null id matches nothing and falls through to
	/// string.Empty. Ints are appended by string concatenation, which formats them with ToString.
	/// </summary>
	public  static string getText(string id, string str, int i, float f ){
		
		if (id== "S_LOC_SEND_SCORE" ){
			return "The highscore is stored locally. \nCheck your internet connection!";
		}
		
		if (id== "S_ERR_SEND_SCORE" ){
			return "There was an error sending the highscore. \nCheck your internet connection!";
		}
		
		if (id== "S_SCORE_SENT_OK" ){
			return "Find out your rank on the Leaderboard!";
		}
		
		if (id== "S_SL_ACCEPT" ){
			return "Thanks, now have fun!";	
		}
		
		// Reward amounts come from getInt at call time: FB_SHARE_GIFT is 20, giving "You've
		// received a gift of 20 GoldBalls!". If the key were renamed only in getInt, the message
		// would read -1.
		if (id== "S_POST_FB_REWARD"){
			return "You've received a gift of "+gConst.getInt("FB_SHARE_GIFT")+" GoldBalls!";
		}
		
		if (id== "S_POST_TW_REWARD"){
			return "You've received a gift of "+gConst.getInt("TW_SHARE_GIFT")+" GoldBalls!";
		}
		
		// The blog reward reads I_BLOG_REW rather than a *_SHARE_GIFT key, so changing the blog
		// amount means editing that entry in getInt.
		if (id== "S_POST_BLOG_REWARD"){
			return "You've received a gift of "+gConst.getInt("I_BLOG_REW")+" GoldBalls!";
		}
		
		if (id== "S_POST_GG_REWARD"){
			return "You've received a gift of "+gConst.getInt("GG_SHARE_GIFT")+" GoldBalls!";
		}
		
		if (id== "S_SHARE_THNX"){
			return "Thanks for sharing!";
		}
		
		if (id== "S_GENERAL_KEY_DOOR"){
			return "You need a key to open this door!";
		}
		
		if (id== "S_ID_KEY_DOOR"){
			// String concatenation treats a null str as empty, so a null key name yields "You need
			// the  key to open this door!" with a double space rather than an exception.
			return "You need the "+str+ " key to open this door!";
		}
		
		if (id== "S_XP_NEED"){
			return "You need "+i+" XP points to open this door!";
		}
		
		if (id== "S_IGM_TITLE"){
			return "Level "+i+" - PAUSED";
		}
		if (id== "S_LEV_LOCKED"){
			return "Level "+i+" is LOCKED!";
		}
		
		if (id== "S_LEV_LOCKED_QUESTION"){
			return "Unlock For "+i+" Gold Balls?";
		}
		
		
		// With i = 5 this gives "Next level ( 5 ) is LOCKED!"; the spaces inside the parentheses
		// are part of the literal.
		if (id== "S_LEV_LOCKED2"){
			return "Next level ( "+i+" ) is LOCKED!";
		}
		
		if (id== "S_LEV_LOCKED_QUESTION2"){
			return "To advance to next level you can either REPLAY and WIN, or UNLOCK. \n Unlock it for "+i+" Gold Balls?";
		}
		
		
		if (id== "S_TUT_SHOP_0"){
			return "Use your Force field to get past the blockade! \n Let's open the Lab!";
		}
		
		if (id== "S_TUT_SHOP_1"){
			return "Use ForceField to get past this blockade!";
		}
		
		if (id== "S_STAT_SUCCESS_TITLE"){
			return "SUCCESS - BOMB DEFUSED!";
		}
		
		if (id== "S_STAT_SUCCESS_HINT_SL" ){
			return "Send your score to the leaderboard !";
		}
		
		if (id== "S_STAT_FAIL_TITLE" ){
			return "FAIL - BOMB EXPLODED!";
		}
		
		if (id== "S_STAT_FAIL_TITLE_TIME" ){
			return "FAIL - TIME'S UP!";
		}
		
		if (id== "S_STAT_FAIL_HINT0" ){
			return "Hint: Get the Nitrogen Spray from the Lab to slow down the bomb's timer!";
		}
		
		if (id== "S_STAT_FAIL_HINT1" ){
			return "Hint: Increase your number of lives from the Lab!";
		}
		 
		// The step counters are baked into each tutorial text: S_TUT_WELCOME is (1/4),
		// S_TUT_WELCOME1 (2/4), S_TUT_WELCOME2 (3/4) and this one (4/4), so adding a step means
		// editing all four strings.
		if (id== "S_TUT_0" ){
			return "Hit the CALIBRATION button and let's go!\n(4/4)";
		}
		
		if (id== "S_TUT_1" ){
			return "Good, now tilt your device to collect some GOLD balls! ";
		}
		
		if (id== "S_TUT_2" ){
			return "Press the button to start the big wheel!";
		}
		
		if (id== "S_TUT_3" ){
			return "Now, fight your way past the steam and free the captive balls!";
		}
		
		// Returns a single space rather than an empty string, so a caller testing for string.Empty
		// treats this id and S_TUT_5 as having text.
		if (id== "S_TUT_4" ){
			return " ";
		}
		
		if (id== "S_TUT_5" ){
			return " ";
		}
		
		if (id== "S_TUT_WELCOME" ){
			return "Welcome! This is the BOMB!\n Push it into the water before TIME's up!\n(1/4)";
		}
		
		if (id== "S_TUT_WELCOME1" ){
			return "You'll need GOLD balls to upgrade your gadgets. Collect or get them from the Lab!\n(2/4)";
		}
		
		if (id== "S_TUT_WELCOME2" ){
			return "Play fast to get XP then compete online with others!\n (3/4)";
		}
		
		
		if (id== "S_TUT_SAVE" ){
			return "If you fall off the table, you will be respawned here";
		}
		
		if (id== "S_PLEASE_SHARE" ){
			return "Rate and share with you friends - more levels are coming your way!\nREMEMBER: If you experience any issues, mail us so we can fix it! \n Get in touch at facebook.com/ExampleStudio";
		}
		
		if (id== "S_PLEASE_SHARE_YES" ){
			return "Later";
		}

		if (id== "S_PLEASE_SHARE_NO" ){
			return "Rate now!";
		}
		
		if (id== "S_INFO_BONUSBALLS" ){
			return "Free and collect the bonuses\n Gold balls buy upgrades, white ones give XP!";
		}
		
		if (id== "S_INFO_ZOOMPAN" ){
			return "You can zoom and pan with your fingers";
		}

		if (id== "S_RESET_GAME" ){
			return "Reset Game";
		}
		
		if (id== "S_RESET_GAME_DESC" ){
			return "Reset the game and lose ALL your XP, gadgets, Gold Balls and progress?\nScoreLoop progress will remain unchanged due to their policy. ";
		}

		if (id== "S_FB_TELL_FRIENDS" ){
			return "FaceBook";
		}
		
		if (id== "S_FB_LIKE" ){
			return "Like us";
		}
		
		if (id== "S_TW_TELL_FRIENDS" ){
			return "Tweet";
		}
		
		// This offer text and the reward message under S_POST_FB_REWARD read the same
		// FB_SHARE_GIFT key, so the promised amount and the announced amount stay equal.
		if (id== "S_FB_TELL_FRIENDS_DESC_GIFT" ){
			return "Share on FaceBook and get "+gConst.getInt("FB_SHARE_GIFT")+" Gold Balls? \n ( Get in touch at facebook.com/ExampleStudio )";
		}
		
		if (id== "S_FB_TELL_FRIENDS_DESC_GIFT_SHOP" ){
			return "Share on FaceBook";
		}
		
		if (id== "S_FB_TELL_FRIENDS_DESC" ){
			return "Share on FaceBook? \n ( Get in touch at facebook.com/ExampleStudio )";
		}
		

		if (id== "S_TW_TELL_FRIENDS_DESC_GIFT" ){
			return "Spread the word on Twitter and get "+gConst.getInt("TW_SHARE_GIFT")+" Gold Balls?";
		}
		
		if (id== "S_TW_TELL_FRIENDS_DESC_GIFT_SHOP" ){
			return "Spread the word on Twitter";
		}
		
		if (id== "S_TW_TELL_FRIENDS_DESC" ){
			return "Spread the word on Twitter ?";
		}
		
		
		if (id== "S_FB_LIKE_DESC" ){
			return "Like our FaceBook/ExampleStudio page to know when updates are out, including new levels!";
		}
		
		
		if (id== "S_GG_TELL_FRIENDS" ){
			return "Share on GooglePlus";
		}
		
		if (id== "S_GG_TELL_FRIENDS_DESC" ){
			return "Share on Google+ and get "+gConst.getInt("GG_SHARE_GIFT")+" Gold Balls?";
		}
		
		if (id== "S_TUT_WRONG_WAY" ){
			return "Wrong way";
		}
		
		if (id== "S_RATE_GIFT_SHOP" ){
			return "Give us a rating";
		}
		
		if (id== "S_AHIEVE_GIFT_SHOP" ){
			return "Complete any achievement";
		}
		
		if (id== "S_GGL_SHARE_GIFT_SHOP" ){
			return "Share on Google+";
		}
		
		// Returns string.Empty, which cannot be told apart from the result for an unknown id.
		if (id== "S_PRESENT_LEVEL_GIFT_SHOP" ){
			return "";
		}
		
		if (id== "S_VISITBLOG_GIFT_SHOP" ){
			return "Visit my friend's blog";
		}
		
		if (id== "S_GET_UPGRADE_SHOP" ){
			return "Enable from the Lab!";
		}
		
		if (id== "S_INFO_INVI" ){
			return "Use Stealth to sneak!";
		}
		
		if (id== "S_INFO_ELEV" ){
			return "Wait for the ELEVATOR!";
		}
		
		if (id== "S_INFO_FORCE3" ){
			return "Force level 3 recommended!!";
		}
		
		if (id== "S_INFO_LEVII_SHIELD" ){
			return "Shield Level 2 RECOMMENDED!";
		}
		
		if (id== "S_INFO_LEVII_TELEPORT" ){
			return "Teleport to the left table!";
		}
		
		if (id== "S_INFO_LEV5_START" ){
			return "Break the dam below!";
		}
		
		if (id== "S_INFO_LEV4_START" ){
			return "Use speed to break the glass!";
		}
		
		if (id== "S_SHOP_TAB_OFF" ){
			return "OFFENSIVE";
		}
		
		if (id== "S_SHOP_TAB_DEF" ){
			return "DEFENSIVE";
		}
		
		if (id== "S_SHOP_TAB_SPEC" ){
			return "SPECIALS";
		}
		
		if (id== "S_SHOP_TAB_BALLS" ){
			return "GOLD Balls";
		}
		
		if (id== "S_SHOP_TITLU_FORCE" ){
			return "Force Field";
		}
		
		if (id== "S_SHOP_TITLU_EMP" ){
			return "EMP Field";
		}
		
		if (id== "S_SHOP_UPGRADE" ){
			return "UPGRADE";
		}
		if (id== "S_SHOP_BUY" ){
			return "BUY";
		}
		
		// Shop descriptions come in pairs: the _0 variant appends the current level from i, and
		// the _1 variant is the fully upgraded text and ignores i. With i = 2 the last line reads
		// "#  Your current level is: 2".
		if (id== "S_SHOP_FORCE_F_DESC_0" ){
			return "#  Push away everything around you with pure force!\n#  Each level doubles the force and halves the recharging time.\n#  Your current level is: "+i;
		}
		
		if (id== "S_SHOP_FORCE_F_DESC_1" ){
			return "#  Push away everything around you with pure force!\n\n# This gadget is fully upgraded, enjoy!";
		}
		
		if (id== "S_SHOP_FORCE_EMP_DESC_0" ){
			return "# Confuse and damage robots and turrets\n# Each level doubles the charge and halves the recharging time!\n#  Your current level is: "+i;
		}
		
		if (id== "S_SHOP_FORCE_EMP_DESC_1" ){
			return "#  Confuse and damage robots and turrets\n\n# This gadget is fully upgraded, enjoy!";
		}
		
		if (id== "S_SHOP_TITLU_INVI" ){
			return "Stealth";
		}
		
		if (id== "S_SHOP_TITLU_BSHIELD" ){
			return "Shield";
		}
		
		if (id== "S_SHOP_INVI_DESC_0" ){
			return "# Become invisible to fool your enemies!\n# Each level doubles the effect duration and shortens the recharging time.\n#  Your current level is: "+i;
		}
		
		if (id== "S_SHOP_INVI_DESC_1" ){
			return "# Become invisible to fool turrents and robots!\n\n# This skill is fully upgraded, enjoy!";
		}
		
		if (id== "S_SHOP_BOMB_SHIELD_DESC_0" ){
			return "# Protects you from magnetic bombs and other explosions.\n# Each level doubles the recharging speed!\n#  Your current level is: "+i;
		}
		
		if (id== "S_SHOP_BOMB_SHIELD_DESC_1" ){
			return "# Protects you from magnetic bombs and other explosions.\n\n# The shield is fully upgraded, enjoy!";
		}
		
		if (id== "S_SHOP_AIRCTRL_DESC_0" ){
			return "# Control the robot in air.\n# Every upgrade level improves control by 25%\n#  Your current level is: "+i;
		}
		
		if (id== "S_SHOP_AIRCTRL_DESC_1" ){
			return "# Control the robot in air.\n\n# This skill is fully upgraded, enjoy!";
		}
		
		if (id== "S_SHOP_NITRO_DESC_0" ){
			return "# Slows down the bomb's clock (more time to finish each level)!\n# Diferent levels slow it down by: 10% 20% 30% 40%!\n#  Your current level is: "+i;
		}
		
		if (id== "S_SHOP_NITRO_DESC_1" ){
			return "# Slows down the bomb's clock (more time to finish each level)!\n\n# This skill is fully upgraded, enjoy!";
		}
		
		// Here i is shown as the current life pool rather than as an upgrade level.
		if (id== "S_SHOP_LIFEPOOL_DESC_0" ){
			return "# Increase your life pool, so you don't have to restart the level so often!\n# Each upgrade adds one life and also restores full health!\n# Current Life Pool: "+i;
		}
		
		// Pack labels read their gold amount from getInt, so this one yields "SMALL Pack", a line
		// break, then "100 gold". The four packs map to S_S_S_P, S_S_M_P, S_S_B_P and S_S_H_P in
		// that order.
		if (id== "S_SHOP_PACK_0" ){
			return "SMALL Pack\n"+gConst.getInt("S_S_S_P")+" gold";
		}
		
		if (id== "S_SHOP_PACK_1" ){
			return "MEDIUM Pack\n"+gConst.getInt("S_S_M_P")+" gold";
		}
		
		if (id== "S_SHOP_PACK_2" ){
			return "BIG Pack\n"+gConst.getInt("S_S_B_P")+" gold";
		}
		
		if (id== "S_SHOP_PACK_3" ){
			return "HUGE Pack\n"+gConst.getInt("S_S_H_P")+" gold";
		}
		
		// Prints whatever number the caller passes as i; the text presents it as the missing
		// amount, not the full price.
		if (id== "S_SHOP_NEED_CASH" ){
			return "You need "+i+" more GoldBalls!";
		}
		
		if (id== "S_SHOP_ADS_GO_AWAY" ){
			return "Ads will go away on first buy!";
		}
		
		if (id== "S_SHOP_GIFT_PROM" ){
			return "A gift is granted on first buy!";
		}
		
		if (id== "S_SHOP_GIFT" ){
			return "You've received "+i+" GoldBalls as a gift!";
		}
		
		if (id== "S_SHOP_ADS_GIFT" ){
			return "Thank you for your first shopping! \nThe ads have been turned off!";
		}
		
		if (id== "S_TITLE_LEV_2" ){
			return "BOOTCAMP";
		}
		
		if (id== "S_TITLE_LEV_3" ){
			return "TURRET";
		}
		
		if (id== "S_TITLE_LEV_4" ){
			return "BOMBS";
		}
		
		if (id== "S_TITLE_LEV_5" ){
			return "MAZE PANIC";
		}
		
		if (id== "S_TITLE_LEV_6" ){
			return "WATERFALL";
		}
		
		if (id== "S_TITLE_LEV_7" ){
			return "BOOKCASE";
		}
		
		if (id== "S_TITLE_LEV_8" ){
			return "FISHING";
		}
		
		if (id== "S_TITLE_LEV_9" ){
			return "AQUARIUM";
		}
		
		if (id== "S_TITLE_LEV_10" ){
			return "SHOOT'EM";
		}
		
		if (id== "S_TITLE_LEV_11" ){
			return "ARENA";
		}
		
		if (id== "S_TITLE_LEV_12" ){
			return "SURVIVE";
		}
		
		if (id== "S_TITLE_LEV_13" ){
			return "NAVIGATOR";
		}
		
		if (id== "S_TITLE_LEV_14" ){
			return "l13";
		}
		
		if (id== "S_TITLE_LEV_15" ){
			return "l14";
		}
		
		if (id== "S_TITLE_LEV_16" ){
			return "l15";
		}
		
		if (id== "S_PLEASE_SHARE_TITLE" ){
			 return "Make a difference!";
		}
		
		if (id== "S_COPPER_KEY" ){
			return "You need a copper key to open this door!";
		}
		
		if (id== "S_RESPONSE_GGL" ){
			return "Waiting a response from Google...";
		}
		
		if (id== "S_RESPONSE_GGL2" ){
			return "Waiting a response from Google...\n(taking longer than usual)";
		}
		
		if (id== "S_GADGET_FULL_POWER" ){
			return "FULL .";
		}
		
		// One id exists per gadget and level, 1 to 4, for each of the four gadgets listed below.
		if (id== "S_INFO_TRAIN_FORCE_1" ){
			return "Force field at level 1";
		}
		
		if (id== "S_INFO_TRAIN_FORCE_2" ){
			return "Force field at level 2";
		}
		
		if (id== "S_INFO_TRAIN_FORCE_3" ){
			return "Force field at level 3";
		}
		
		if (id== "S_INFO_TRAIN_FORCE_4" ){
			return "Force field at level 4";
		}
		
		if (id== "S_INFO_TRAIN_EMP_1" ){
			return "EMP at level 1";
		}
		
		if (id== "S_INFO_TRAIN_EMP_2" ){
			return "EMP at level 2";
		}
		
		if (id== "S_INFO_TRAIN_EMP_3" ){
			return "EMP at level 3";
		}
		
		if (id== "S_INFO_TRAIN_EMP_4" ){
			return "EMP at level 4";
		}
		
		if (id== "S_INFO_TRAIN_INV_1" ){
			return "Stealth at level 1";
		}
		
		if (id== "S_INFO_TRAIN_INV_2" ){
			return "Stealth at level 2";
		}
		
		if (id== "S_INFO_TRAIN_INV_3" ){
			return "Stealth at level 3";
		}
		
		if (id== "S_INFO_TRAIN_INV_4" ){
			return "Stealth at level 4";
		}
		
		if (id== "S_INFO_TRAIN_BS_1" ){
			return "Shield at level 1";
		}
		
		if (id== "S_INFO_TRAIN_BS_2" ){
			return "Shield at level 2";
		}
		
		if (id== "S_INFO_TRAIN_BS_3" ){
			return "Shield at level 3";
		}
		
		if (id== "S_INFO_TRAIN_BS_4" ){
			return "Shield at level 4";
		}
		
		if (id== "S_INFO_TRAIN_FULL" ){
			return "All gadgets at full level!";
		}
		
		if (id== "S_INFO_TRAIN_RESET" ){
			return "All Gadgets reset!";
		}
		
		
		if (id== "S_ENOUGH_GOLDB" ){
			return "You now have enough Gold Balls. \nProceed with the upgrade/buy?";
		}
		
		// Each milestone id's numeric suffix matches the XP figure in its text; only some of them
		// add a door type on a second line.
		if (id== "S_XP_MILESTONE_100" ){
			return "Officer - XP 100! \n";
		}
		
		if (id== "S_XP_MILESTONE_300" ){
			return "Detective - XP 300! \nOpen RUSTY Doors!";
		}
		
		if (id== "S_XP_MILESTONE_500" ){
			return "Sergeant - XP 500!";
		}
		
		if (id== "S_XP_MILESTONE_1000" ){
			return "Lieutenant - XP 1000! \nOpen STEEL Doors!";
		}
		
		if (id== "S_XP_MILESTONE_5000" ){
			return "Captain - XP 5000!";
		}
		
		if (id== "S_XP_MILESTONE_10000" ){
			return "Major - XP 10000! \nOpen CARBON Doors!";
		}
		
		// Prefixes the caller's str; a null str leaves just "Achieved: ".
		if (id== "S_NEW_ACHIEVE" ){
			return "Achieved: "+str;
		}
		
		if (id== "S_HIGHSCORE_POST" ){
			return "Level "+i+" HIGHSCORE";
		}
		
		if (id== "S_HIGHSCORE_POST_DESC" ){
			return "New highscore: "+i+" ! \nPost it to the online leaderboard?";
		}
		
		// Rank titles run _0 Apprentice, _1 Dweller and _2 Master for each of the three gadget
		// families that follow.
		if (id== "S_BUT_FFPRESS_0" ){
			return "Force Apprentice";
		}
		
		if (id== "S_BUT_FFPRESS_1" ){
			return "Force Dweller";
		}
		
		if (id== "S_BUT_FFPRESS_2" ){
			return "Force Master";
		}
		
		if (id== "S_BUT_EMPPRESS_0" ){
			return "E.M.P. Apprentice";
		}
		
		if (id== "S_BUT_EMPPRESS_1" ){
			return "E.M.P. Dweller";
		}
		
		if (id== "S_BUT_EMPPRESS_2" ){
			return "E.M.P. Master";
		}
		
		if (id== "S_BUT_INVPRESS_0" ){
			return "Shadow Apprentice";
		}
		
		if (id== "S_BUT_INVPRESS_1" ){
			return "Shadow Dweller";
		}
		
		if (id== "S_BUT_INVPRESS_2" ){
			return "Shadow Master";
		}
		
		
		if (id== "S_INFO_LV6_LIFT" ){
			return "Activate the shelves!";
		}
		
		if (id== "S_INFO_L7_1" ){
			return "Should activate this somewhere...";
		}
		
		if (id== "S_SHOP_PAINT_DESC_0" ){
			return "# Buy this paint pattern to enhance appereance!";
		}
		
		if (id== "S_SHOP_PAINT_DESC_1" ){
			return "# Apply this paint pattern to enhance appereance!";
		}
		
		if (id== "S_SHOP_APPLY" ){
			return "APPLY";
		}
		
		if (id== "S_SHOP_TAB_PAINT" ){
			return "P A I N T!";
		}
		
		if (id== "S_SHOP_PAINT_TEXT_0" ){
			return "Camouflage";
		}
		
		if (id== "S_SHOP_PAINT_TEXT_1" ){
			return "Bare Metal";
		}
		
		// Reached for any id not matched above, including null and keys that differ only in case.
		return string.Empty;
		
	}
	
	/// <summary>
	/// Looks up integer settings with the same first-match chain as getText. No key here maps to
	/// -1, so -1 can only mean the id was not found.
	/// </summary>
	public static int getInt(string id){
		
		
		if (id== "FB_SHARE_GIFT" ){
			return 20;
		}
		
		if (id== "TW_SHARE_GIFT" ){
			return 10;
		}
		
		if (id== "GG_SHARE_GIFT" ){
			return 15;
		}
		
		if (id== "UNLOCK_LEV_STEP_PRICE" ){
			return 30;
		}
		
		if (id== "NEW_LIFE_PRICE_Q" ){
			return 10;
		}
		
		if (id== "SH_POTATO_LEVEL1" ){
			return 30;
		}
		
		if (id== "SH_POTATO_LEVEL2" ){
			return 50;
		}
		
		if (id== "SH_POTATO_LEVEL3" ){
			return 70;
		}
		
		if (id== "SH_POTATO_LEVEL4" ){
			return 100;
		}
		
		// These four amounts appear in the shop pack labels through getText. Of the other keys in
		// this method, getText reads only the share gifts and I_BLOG_REW.
		if (id== "S_S_S_P" ){
			return 100;
		}
		
		if (id== "S_S_M_P" ){
			return 250;
		}
		
		if (id== "S_S_B_P" ){
			return 400;
		}
		
		if (id== "S_S_H_P" ){
			return 550;
		}
		
		if (id== "S_S_G_V" ){
			return 30;
		}
		
		if (id== "I_NIV_MAX" ){
			return 13;
		}
		
		if (id== "B_AUTOBUY_UNLOCK_LEVEL" ){
			return 1;
		}
		
		if (id== "I_AHIEVE_GIFT_SHOP" ){
			return 3;
		}
		
		if (id== "I_BLOG_REW" ){
			return 10;
		}
		
		if (id== "I_THE_VERSION" ){
			return 3;
		}
		
		if (id== "I_LIFE_FEATURE" ){
			return 0;
		}
		 
		 
		 // Fallback for unknown or null ids; callers that add or compare this value without
		 // checking it will work with -1.
		 return -1;
		
	}
	
	/// <summary>
	/// Ignores id and returns -1 for every input, the same not-found value that getInt uses.
	/// </summary>
	public static float getFloat(string id ){
		return -1;
	}
}
