/*
 * Maps an XML document whose root element is SOLITAIRE onto a tree of plain classes read by
 * XmlSerializer. ELLAFEN is the root. Each single child element becomes an object property, and
 * each repeated child element becomes an array property. Every leaf value is an XML attribute read
 * into a string, so a caller deserializes the whole tree in one call and then parses any numbers
 * or times itself. The classes hold no logic and share no state. Names given to XmlElement or
 * XmlAttribute, or the property name where none is given, must match the XML exactly, because XML
 * names are case sensitive.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

//ELLAFEN 클래스
[XmlRootAttribute("SOLITAIRE")]
public class ELLAFEN
{
    //그 외의 자식 노드들
    [XmlElement("MBOXINFO")]
    public PP_MBOXINFO MBOXINFO { get; set; }

    /// <summary>
    /// PP_PATHS declares no members. When PATHS is present it becomes an empty object, and any
    /// attributes or children it carries are dropped, because XmlSerializer skips unknown nodes by
    /// default. When PATHS is absent this property stays null.
    /// </summary>
    [XmlElement("PATHS")]
    public PP_PATHS PATHS { get; set; }

    /// <summary>
    /// PP_BACKUPPATHS is also empty, so only whether BACKUPPATHS was present is kept: null means
    /// absent, an object means present.
    /// </summary>
    [XmlElement("BACKUPPATHS")]
    public PP_BACKUPPATHS BACKUPPATHS { get; set; }

    /// <summary>
    /// Options arrive as OPTION children, each an option/value string pair, so finding one option
    /// means scanning the array by its option text.
    /// </summary>
    [XmlElement("GAMEOPTION")]
    public PP_GAMEOPTION GAMEOPTION { get; set; }

    /// <summary>
    /// GAMEINFO carries one GAME child per entry, and each GAME may nest its own RANKINFO.
    /// </summary>
    [XmlElement("GAMEINFO")]
    public PP_GAMEINFO GAMEINFO { get; set; }

    /// <summary>
    /// PP_BALLINFO is empty, so anything inside BALLINFO is skipped on read and never written back.
    /// </summary>
    [XmlElement("BALLINFO")]
    public PP_BALLINFO BALLINFO { get; set; }

    [XmlElement("ITEMINFO")]
    public PP_ITEMINFO ITEMINFO { get; set; }

    /// <summary>
    /// PP_ITEMTYPEINFO is empty, so only whether the element was present survives deserialization.
    /// </summary>
    [XmlElement("ITEMTYPEINFO")]
    public PP_ITEMTYPEINFO ITEMTYPEINFO { get; set; }

    [XmlElement("GAMETEXTINFO")]
    public PP_GAMETEXTINFO GAMETEXTINFO { get; set; }

    [XmlElement("MESSAGEINFO")]
    public PP_MESSAGEINFO MESSAGEINFO { get; set; }

    [XmlElement("COINPRICEINFO")]
    public PP_COINPRICEINFO COINPRICEINFO { get; set; }

    [XmlElement("JEWELPRICEINFO")]
    public PP_JEWELPRICEINFO JEWELPRICEINFO { get; set; }

    [XmlElement("LIFEPRICEINFO")]
    public PP_LIFEPRICEINFO LIFEPRICEINFO { get; set; }

    /// <summary>
    /// PP_BGMINFO and PP_BONUSINFO are both empty, so BGMINFO and BONUSINFO keep only their
    /// presence.
    /// </summary>
    [XmlElement("BGMINFO")]
    public PP_BGMINFO BGMINFO { get; set; }

    [XmlElement("BONUSINFO")]
    public PP_BONUSINFO BONUSINFO { get; set; }

    [XmlElement("TBOXINFO")]
    public PP_TBOXINFO TBOXINFO { get; set; }

    [XmlElement("ZONEINFO")]
    public PP_ZONEINFO ZONEINFO { get; set; }

    [XmlElement("TUTORIALINFO")]
    public PP_TUTORIALINFO TUTORIALINFO { get; set; }

    [XmlElement("DAILYCARDINFO")]
    public PP_DAILYCARDINFO DAILYCARDINFO { get; set; }

    [XmlElement("FRIENDSINFO")]
    public PP_FRIENDSINFO FRIENDSINFO { get; set; }

    [XmlElement("INVITEINFO")]
    public PP_INVITEINFO INVITEINFO { get; set; }

    /// <summary>
    /// The children of EVENTDAILYBONUS use lowercase names, unlike their siblings. Writing them in
    /// uppercase in the XML would leave the array unfilled.
    /// </summary>
    [XmlElement("EVENTDAILYBONUS")]
    public PP_EVENTDAILYBONUS EVENTDAILYBONUS { get; set; }

    [XmlElement("APPLIST")]
    public PP_APPLIST APPLIST { get; set; }

    [XmlElement("SPECIAL_OFFER")]
    public PP_SPECIAL_OFFER SPECIAL_OFFER { get; set; }

	/// <summary>
	/// The XML element is CROSSPROMOTIONINFO, while the property is CROSS_PROMOTION_INFO. Renaming
	/// the property has no effect on the XML, but changing the string argument does change which
	/// element is matched.
	/// </summary>
	[XmlElement("CROSSPROMOTIONINFO")]
	public PP_CROSS_PROMOTION_INFO CROSS_PROMOTION_INFO { get; set; }

    /// <summary>
    /// Each root attribute is a string. A missing attribute leaves its property null, an empty one
    /// gives "", and a value such as coin="150" must be parsed by the caller, for example with
    /// int.Parse("150").
    /// </summary>
    [XmlAttributeAttribute] public string mid { get; set; }
    [XmlAttributeAttribute] public string uid { get; set; }
    [XmlAttributeAttribute] public string game_level { get; set; }
    [XmlAttributeAttribute] public string experience { get; set; }
    [XmlAttributeAttribute] public string star_point { get; set; }
    [XmlAttributeAttribute] public string wdate { get; set; }
    [XmlAttributeAttribute] public string coin { get; set; }
    [XmlAttributeAttribute] public string jewel { get; set; }
    [XmlAttributeAttribute] public string life { get; set; }
    [XmlAttributeAttribute] public string max_life { get; set; }
    [XmlAttributeAttribute] public string fb_credit { get; set; }
    [XmlAttributeAttribute] public string fb_fname { get; set; }
    [XmlAttributeAttribute] public string fb_name { get; set; }
    [XmlAttributeAttribute] public string fb_imgsrc { get; set; }
    /// <summary>
    /// total_spend, total_play and the other counters are kept as text, so adding two of them as
    /// strings concatenates them ("3" + "4" gives "34") unless both are parsed first.
    /// </summary>
    [XmlAttributeAttribute] public string total_spend { get; set; }
    [XmlAttributeAttribute] public string dailyspin_leftTime { get; set; }
    [XmlAttributeAttribute] public string total_play { get; set; }
    [XmlAttributeAttribute] public string neighbor_count { get; set; }
    [XmlAttributeAttribute] public string life_reward_date { get; set; }
    /// <summary>
    /// start_unix_time and unix_life_reward_date are plain strings here. Turning them into times is
    /// up to the caller.
    /// </summary>
    [XmlAttributeAttribute] public string start_unix_time { get; set; }
    [XmlAttributeAttribute] public string level_zone { get; set; }
    [XmlAttributeAttribute] public string sound_stat { get; set; }
    [XmlAttributeAttribute] public string life_process_time { get; set; }
    [XmlAttributeAttribute] public string unix_life_reward_date { get; set; }
    [XmlAttributeAttribute] public string dailyspin { get; set; }
    [XmlAttributeAttribute] public string days { get; set; }
    [XmlAttributeAttribute] public string friends_count { get; set; }
    /// <summary>
    /// MAX_LEVEL and BONUS_TERM are uppercase attribute names and must appear in that exact case in
    /// the XML.
    /// </summary>
    [XmlAttributeAttribute] public string MAX_LEVEL { get; set; }
    [XmlAttributeAttribute] public string BONUS_TERM { get; set; }
    [XmlAttributeAttribute] public string mobile_event { get; set; }
    [XmlAttributeAttribute] public string mobile_reward { get; set; }
    [XmlAttributeAttribute] public string event_halloween{ get; set; }
    [XmlAttributeAttribute] public string event_halloween_join { get; set; }
    [XmlAttributeAttribute] public string event_thanksgiving { get; set; }
    [XmlAttributeAttribute] public string xmas_event_left_time { get; set; }
    [XmlAttributeAttribute] public string new_year_event_left_time { get; set; }
    [XmlAttributeAttribute] public string month { get; set; }
}

public class PP_CROSS_PROMOTION_INFO
{
	/// <summary>
	/// With XmlElement on an array and no XmlArray, the CROSSPROMOTION elements sit directly under
	/// CROSSPROMOTIONINFO with no wrapper element, and each one becomes an array entry in document
	/// order.
	/// </summary>
	[XmlElement("CROSSPROMOTION")]
	public PP_CROSS_PROMOTION[] PROMOTIONS { get; set; }
}


public class PP_CROSS_PROMOTION
{
	[XmlAttributeAttribute] public string cid { get; set; }
	[XmlAttributeAttribute] public string type { get; set; }
	[XmlAttributeAttribute] public string exposure_count { get; set; }
	/// <summary>
	/// priority, exposure_count and frequency are strings, so comparing them as text puts "10"
	/// before "9". Parse them before ordering or counting with them.
	/// </summary>
	[XmlAttributeAttribute] public string priority { get; set; }
	[XmlAttributeAttribute] public string app_to { get; set; }
	[XmlAttributeAttribute] public string img_src { get; set; }
	[XmlAttributeAttribute] public string icon_img_src { get; set; }
	[XmlAttributeAttribute] public string frequency { get; set; }
	[XmlAttributeAttribute] public string store_url { get; set; }
	[XmlAttributeAttribute] public string use_yn { get; set; }
}

public class PP_SPECIAL_OFFER
{
    /// <summary>
    /// start_date, end_date and left_time are copied as raw text. No format is checked when
    /// reading.
    /// </summary>
    [XmlAttributeAttribute] public string start_date { get; set; }
    [XmlAttributeAttribute] public string end_date { get; set; }
    [XmlAttributeAttribute] public string left_time { get; set; }
}

public class PP_APPLIST
{
    /// <summary>
    /// Each LIST element directly under APPLIST becomes one PP_LIST holding an appname and appid
    /// pair.
    /// </summary>
    [XmlElement("LIST")]
    public PP_LIST[] PP_LISTs { get; set; }
}

public class PP_LIST
{
    [XmlAttributeAttribute] public string appname { get; set; }
    [XmlAttributeAttribute] public string appid { get; set; }
}

public class PP_EVENTDAILYBONUS
{
    /// <summary>
    /// The element name is lowercase history, so a HISTORY element would not match and would be
    /// skipped.
    /// </summary>
    [XmlElement("history")]
    public PP_HISTORY[] PP_HISTORYs { get; set; }
}

public class PP_HISTORY
{
    /// <summary>
    /// reward elements are nested inside each history element, so every reward stays attached to
    /// the day entry it appeared under.
    /// </summary>
    [XmlElement("reward")]
    public PP_REWARD[] PP_REWARDs { get; set; }

    [XmlAttributeAttribute] public string day { get; set; }
    [XmlAttributeAttribute] public string opened { get; set; }
    /// <summary>
    /// get is only a contextual keyword in C#, so it can be used as this property name and maps to
    /// the get attribute unchanged.
    /// </summary>
    [XmlAttributeAttribute] public string get { get; set; }
}

public class PP_REWARD
{
    [XmlAttributeAttribute] public string reward_type { get; set; }
    [XmlAttributeAttribute] public string reward_index { get; set; }
    [XmlAttributeAttribute] public string reward_amount { get; set; }
}

//MBOXINFO
public class PP_MBOXINFO
{
    /// <summary>
    /// MBOXINFO carries its own uid and wdate attributes, separate from the root's attributes of
    /// the same names.
    /// </summary>
    [XmlAttributeAttribute] public string expired { get; set; }
    [XmlAttributeAttribute] public string next_free_mbox { get; set; }
    [XmlAttributeAttribute] public string expire_time { get; set; }
    [XmlAttributeAttribute] public string bid { get; set; }
    [XmlAttributeAttribute] public string uid { get; set; }
    [XmlAttributeAttribute] public string wdate { get; set; }
    [XmlAttributeAttribute] public string opened { get; set; }
    [XmlAttributeAttribute] public string leftTime { get; set; }
}

//FRIENDSINFO
public class PP_FRIENDSINFO
{
    /// <summary>
    /// One FRIENDS element per friend sits directly under FRIENDSINFO, and the array follows
    /// document order.
    /// </summary>
    [XmlElement("FRIENDS")]
    public PP_FRIENDS[] FRIENDSs { get; set; }
}

//PATHS
public class PP_PATHS
{
}

//BACKUPPATHS
public class PP_BACKUPPATHS
{
}

//GAMEOPTION
public class PP_GAMEOPTION
{
    [XmlElement("OPTION")]
    public PP_OPTION[] OPTIONs { get; set; }
}

//GAMEINFO
public class PP_GAMEINFO
{
    [XmlElement("GAME")]
    public PP_GAME[] GAMEs { get; set; }
}

//BALLINFO
public class PP_BALLINFO
{
}

//ITEMINFO
public class PP_ITEMINFO
{
    /// <summary>
    /// Each ITEM child of ITEMINFO becomes one entry in this array.
    /// </summary>
    [XmlElement("ITEM")]
    public PP_ITEM[] ITEMs { get; set; }
}

//ITEMTYPEINFO
public class PP_ITEMTYPEINFO
{
}

//GAMETEXTINFO
public class PP_GAMETEXTINFO
{
    /// <summary>
    /// GAMETEXT children fill this array in the order they appear.
    /// </summary>
    [XmlElement("GAMETEXT")]
    public PP_GAMETEXT[] GAMETEXTs { get; set; }
}

//MESSAGEINFO
public class PP_MESSAGEINFO
{
    /// <summary>
    /// Each MESSAGE child becomes a PP_MESSAGE with sender, receiver and profile attributes.
    /// </summary>
    [XmlElement("MESSAGE")]
    public PP_MESSAGE[] MESSAGEs { get; set; }
}

//COINPRICEINFO
public class PP_COINPRICEINFO
{
    /// <summary>
    /// COINPRICE, JEWELPRICE and LIFEPRICE each sit in their own container element, and each
    /// container fills a separate array.
    /// </summary>
    [XmlElement("COINPRICE")]
    public PP_COINPRICE[] COINPRICEs { get; set; }
}

//JEWELPRICEINFO
public class PP_JEWELPRICEINFO
{
    [XmlElement("JEWELPRICE")]
    public PP_JEWELPRICE[] JEWELPRICEs { get; set; }
}

//LIFEPRICEINFO
public class PP_LIFEPRICEINFO
{
    [XmlElement("LIFEPRICE")]
    public PP_LIFEPRICE[] LIFEPRICEs { get; set; }
}

//BGMINFO
public class PP_BGMINFO
{
}

//BONUSINFO
public class PP_BONUSINFO
{
}

//INVITEINFO
public class PP_INVITEINFO
{
    /// <summary>
    /// INVITE children map to PP_Invite. Only uid and first_name are kept from each one.
    /// </summary>
    [XmlElement("INVITE")]
    public PP_Invite[] INVITEs { get; set; }
}

//TBOXINFO
public class PP_TBOXINFO
{
    /// <summary>
    /// Each TBOX child of TBOXINFO becomes one array entry.
    /// </summary>
    [XmlElement("TBOX")]
    public PP_TBOX[] TBOXs { get; set; }
}

//Invite
public class PP_Invite 
{
    [XmlAttributeAttribute] public string uid { get; set; }
    [XmlAttributeAttribute] public string first_name { get; set; }
}

//ZONEINFO
public class PP_ZONEINFO
{
    /// <summary>
    /// ZONE children fill this array. Each one carries its zone attributes, including three
    /// numbered object slots.
    /// </summary>
    [XmlElement("ZONE")]
    public PP_ZONE[] ZONEs { get; set; }
}

//TUTORIALINFO
public class PP_TUTORIALINFO
{
    /// <summary>
    /// TUTORIAL children fill this array in document order. Any other ordering is left to t_order.
    /// </summary>
    [XmlElement("TUTORIAL")]
    public PP_TUTORIAL[] TUTORIALs { get; set; }
}

//DAILYCARDINFO
public class PP_DAILYCARDINFO
{
    /// <summary>
    /// DAILYCARDINFO holds two separate repeated children, DAILYCARD and DAILYBONUSREWARD, which
    /// are read into two independent arrays.
    /// </summary>
    [XmlElement("DAILYCARD")]
    public PP_DAILYCARD[] DAILYCARDs { get; set; }

    [XmlElement("DAILYBONUSREWARD")]
    public PP_DAILYBONUSREWARD[] DAILYBONUSREWARDs { get; set; }
}

//MESSAGE
public class PP_MESSAGE
{
    /// <summary>
    /// type, senduid and recvuid are raw strings, and no particular values are enforced when
    /// reading.
    /// </summary>
    [XmlAttributeAttribute] public string type { get; set; }
    [XmlAttributeAttribute] public string senduid { get; set; }
    [XmlAttributeAttribute] public string recvuid { get; set; }
    [XmlAttributeAttribute] public string fb_name { get; set; }
    [XmlAttributeAttribute] public string fb_fname { get; set; }
    [XmlAttributeAttribute] public string fb_imgsrc { get; set; }
    [XmlAttributeAttribute] public string target_box { get; set; }
}

//FRIENDS
public class PP_FRIENDS
{
    /// <summary>
    /// PP_FRIENDS repeats many of the root's profile attribute names, so one friend element can
    /// carry the same profile fields as the player.
    /// </summary>
    [XmlAttributeAttribute] public string mid { get; set; }
    [XmlAttributeAttribute] public string uid { get; set; }
    [XmlAttributeAttribute] public string game_level { get; set; }
    [XmlAttributeAttribute] public string experience { get; set; }
    [XmlAttributeAttribute] public string star_point { get; set; }
    [XmlAttributeAttribute] public string wdate { get; set; }
    [XmlAttributeAttribute] public string coin { get; set; }
    [XmlAttributeAttribute] public string jewel { get; set; }
    [XmlAttributeAttribute] public string life { get; set; }
    [XmlAttributeAttribute] public string max_life { get; set; }
    [XmlAttributeAttribute] public string fb_credit { get; set; }
    [XmlAttributeAttribute] public string fb_fname { get; set; }
    [XmlAttributeAttribute] public string fb_name { get; set; }
    [XmlAttributeAttribute] public string fb_imgsrc { get; set; }
    [XmlAttributeAttribute] public string total_spend { get; set; }
    [XmlAttributeAttribute] public string total_play { get; set; }
    [XmlAttributeAttribute] public string neighbor_count { get; set; }
    [XmlAttributeAttribute] public string life_reward_date { get; set; }
    [XmlAttributeAttribute] public string start_unix_time { get; set; }
    [XmlAttributeAttribute] public string level_zone { get; set; }
    [XmlAttributeAttribute] public string sound_stat { get; set; }
    /// <summary>
    /// sendable and waiting appear only on friend entries, not on the root.
    /// </summary>
    [XmlAttributeAttribute] public string sendable { get; set; }
    [XmlAttributeAttribute] public string waiting { get; set; }
}

//OPTION
public class PP_OPTION
{
    /// <summary>
    /// Each option is a bare name/value string pair with no type information.
    /// </summary>
    [XmlAttributeAttribute] public string option { get; set; }
    [XmlAttributeAttribute] public string value { get; set; }
}

//ZONE
public class PP_ZONE 
{
    /// <summary>
    /// zid and the other zone fields are strings. Looking up a zone by id means comparing zid as
    /// text unless the caller parses it.
    /// </summary>
    [XmlAttributeAttribute] public string zid { get; set; }
    [XmlAttributeAttribute] public string name { get; set; }
    [XmlAttributeAttribute] public string world_map { get; set; }
    [XmlAttributeAttribute] public string ingame { get; set; }
    [XmlAttributeAttribute] public string landmark_img_en { get; set; }
    [XmlAttributeAttribute] public string landmark_img_dis { get; set; }
    [XmlAttributeAttribute] public string map_position { get; set; }
    [XmlAttributeAttribute] public string epilogue_message { get; set; }
    [XmlAttributeAttribute] public string epilogue_image { get; set; }
    /// <summary>
    /// The object data is spread over nine flat attributes (obj_1_* to obj_3_*) rather than a
    /// repeated element, so supporting a fourth slot needs new properties.
    /// </summary>
    [XmlAttributeAttribute] public string obj_1_pre { get; set; }
    [XmlAttributeAttribute] public string obj_1_post { get; set; }
    [XmlAttributeAttribute] public string obj_1_script { get; set; }
    [XmlAttributeAttribute] public string obj_2_pre { get; set; }
    [XmlAttributeAttribute] public string obj_2_post { get; set; }
    [XmlAttributeAttribute] public string obj_2_script { get; set; }
    [XmlAttributeAttribute] public string obj_3_pre { get; set; }
    [XmlAttributeAttribute] public string obj_3_post { get; set; }
    [XmlAttributeAttribute] public string obj_3_script { get; set; }
    [XmlAttributeAttribute] public string molehole_type { get; set; }
}

//GAME
public class PP_GAME
{
    /// <summary>
    /// RANKINFO is a single nested element of each GAME. It stays null for a game that has none.
    /// </summary>
    [XmlElement("RANKINFO")]
    public PP_RANKINFO RANKINFO { get; set; }

    [XmlAttributeAttribute] public string gid { get; set; }
    [XmlAttributeAttribute] public string wid { get; set; }
    [XmlAttributeAttribute] public string game_level { get; set; }
    [XmlAttributeAttribute] public string area_id { get; set; }
    [XmlAttributeAttribute] public string name { get; set; }
    [XmlAttributeAttribute] public string start_script_id { get; set; }
    [XmlAttributeAttribute] public string ending_script_id { get; set; }
    [XmlAttributeAttribute] public string lobby_script_id { get; set; }
    [XmlAttributeAttribute] public string character_id { get; set; }
    /// <summary>
    /// board_width, board_height and board_data are read independently, and nothing here checks
    /// that board_data matches the stated size.
    /// </summary>
    [XmlAttributeAttribute] public string board_width { get; set; }
    [XmlAttributeAttribute] public string board_height { get; set; }
    [XmlAttributeAttribute] public string board_data { get; set; }
    [XmlAttributeAttribute] public string boardbg_data { get; set; }
    [XmlAttributeAttribute] public string bg_src { get; set; }
    [XmlAttributeAttribute] public string moves { get; set; }
    [XmlAttributeAttribute] public string penalty_block { get; set; }
    [XmlAttributeAttribute] public string power_block { get; set; }
    [XmlAttributeAttribute] public string block_pool { get; set; }
    [XmlAttributeAttribute] public string mission { get; set; }
    [XmlAttributeAttribute] public string score_star_requirement { get; set; }
    [XmlAttributeAttribute] public string target_break_blocks { get; set; }
    [XmlAttributeAttribute] public string target_drop_blocks { get; set; }
    [XmlAttributeAttribute] public string target_tile_blocks { get; set; }
    /// <summary>
    /// The three star thresholds and three star rewards are separate numbered attributes rather
    /// than an array, so each one is read and parsed on its own.
    /// </summary>
    [XmlAttributeAttribute] public string star_point_1 { get; set; }
    [XmlAttributeAttribute] public string star_point_2 { get; set; }
    [XmlAttributeAttribute] public string star_point_3 { get; set; }
    [XmlAttributeAttribute] public string star_reward_1 { get; set; }
    [XmlAttributeAttribute] public string star_reward_2 { get; set; }
    [XmlAttributeAttribute] public string star_reward_3 { get; set; }
    /// <summary>
    /// The XML attribute is named checked, which is a reserved C# keyword, so the explicit name
    /// maps it onto the property pp_checked.
    /// </summary>
    [XmlAttributeAttribute("checked")] public string pp_checked { get; set; }

    /// <summary>
    /// map_x and map_y are text and must be parsed before they can be used as coordinates.
    /// </summary>
    [XmlAttributeAttribute] public string map_x { get; set; }
    [XmlAttributeAttribute] public string map_y { get; set; }
    [XmlAttributeAttribute] public string preset_iid { get; set; }
    [XmlAttributeAttribute] public string bgm_bid { get; set; }

    /// <summary>
    /// bomb_drop_count and bomb_limit_count are independent strings, and no relation between them
    /// is enforced here.
    /// </summary>
    [XmlAttributeAttribute] public string bomb_drop_count { get; set; }
    [XmlAttributeAttribute] public string bomb_limit_count { get; set; }
}

//TUTORIAL
public class PP_TUTORIAL
{
    [XmlAttributeAttribute] public string tid { get; set; }
    [XmlAttributeAttribute] public string location { get; set; }
    [XmlAttributeAttribute] public string gid { get; set; }
    /// <summary>
    /// t_order is a string, so sorting tutorials by it as text puts "10" before "2". Parse it
    /// first.
    /// </summary>
    [XmlAttributeAttribute] public string t_order { get; set; }
    [XmlAttributeAttribute] public string text { get; set; }
    [XmlAttributeAttribute] public string use_button { get; set; }
    [XmlAttributeAttribute] public string icon_id { get; set; }
    [XmlAttributeAttribute] public string icon_x { get; set; }
    [XmlAttributeAttribute] public string icon_y { get; set; }
    /// <summary>
    /// need_coin, need_item_id and need_item_count are read as text, and each one is null when its
    /// attribute is absent.
    /// </summary>
    [XmlAttributeAttribute] public string need_coin { get; set; }
    [XmlAttributeAttribute] public string need_item_id { get; set; }
    [XmlAttributeAttribute] public string need_item_count { get; set; }
}

//DAILYCARD
public class PP_DAILYCARD
{
    /// <summary>
    /// Each DAILYCARD pairs a day with a coin amount, both kept as strings.
    /// </summary>
    [XmlAttributeAttribute] public string day { get; set; }
    [XmlAttributeAttribute] public string coin { get; set; }
}

//DAILYBONUSREWARD
public class PP_DAILYBONUSREWARD
{
    /// <summary>
    /// A daily bonus reward uses r_type, r_index and r_amount. These differ from the reward_type,
    /// reward_index and reward_amount names in PP_REWARD, so the two cannot share one element.
    /// </summary>
    [XmlAttributeAttribute] public string rid { get; set; }
    [XmlAttributeAttribute] public string r_type { get; set; }
    [XmlAttributeAttribute] public string r_index { get; set; }
    [XmlAttributeAttribute] public string r_amount { get; set; }
}

//RANKINFO
public class PP_RANKINFO
{
    /// <summary>
    /// RANK elements sit directly under RANKINFO without a wrapper, and each one becomes one array
    /// entry.
    /// </summary>
    [XmlElement("RANK")]
    public PP_RANK[] RANKs { get; set; }
}
