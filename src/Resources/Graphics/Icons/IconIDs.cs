/*
 * Gathers the relative paths of the client's image files into public static string fields. Every
 * path is rooted at "/Resources/Graphics/Icons" and grouped by the subfolder that holds the file.
 * Nothing here loads, checks or builds a path, so a typo in a folder or file name shows up only
 * where the string is used. Most groups pair an image with a disabled twin in the same folder, but
 * the spelling of that suffix, and whether a twin exists at all, varies by folder.
 */
namespace EltaTo.AMS.ClientTools.Resources.Graphics.Icons {

    /// <summary>
    /// Icon paths are given in the form :
    ///  "/Resources/Graphics/Icons/32x32/fusion_1.png";
    /// </summary>

    // Centralizes all icons used by app into a static class
    // Organized into categories by file path
    public static class IconIDs {

        /// <summary>
        /// Misc Application Icons
        /// </summary>

        public static string ICON_32_FUSION_1 = "/Resources/Graphics/Icons/32x32/fusion_1.png";
        /// <summary>
        /// The two screen saver fields share one base name and differ only in extension, so picking
        /// a field also picks the image format. Neither has a disabled twin, and neither sits in a
        /// size subfolder like the 32x32 entry above.
        /// </summary>
        public static string ICON_SCREENSAVER_JPG = "/Resources/Graphics/Icons/ScreenSaver.jpg";
        public static string ICON_SCREENSAVER_PNG = "/Resources/Graphics/Icons/ScreenSaver.png";

        /// <summary>
        /// From here to the end of this group, every field points into the 256x256 folder and comes
        /// as a pair: the plain name, then a _DISABLED field whose file adds a lowercase
        /// "_disabled" just before ".png". Adding an icon here means adding both files and both
        /// fields. A disabled field that points at a missing file fails only when that path is
        /// actually loaded.
        /// </summary>
        public static string ICON_256_AGT_ACTION_FAIL = "/Resources/Graphics/Icons/256x256/agt_action_fail.png";
        /// <summary>
        /// Each disabled field directly follows its base field throughout this group, so a missing
        /// twin stands out when the list is read in order.
        /// </summary>
        public static string ICON_256_AGT_ACTION_FAIL_DISABLED = "/Resources/Graphics/Icons/256x256/agt_action_fail_disabled.png";
        /// <summary>
        /// These are static fields rather than const, so they cannot serve as switch case labels or
        /// attribute arguments. Any value assigned at run time replaces the path for every later
        /// reader in the process.
        /// </summary>
        public static string ICON_256_AGT_HOME = "/Resources/Graphics/Icons/256x256/agt_home.png";
        public static string ICON_256_AGT_HOME_DISABLED = "/Resources/Graphics/Icons/256x256/agt_home_disabled.png";
        public static string ICON_256_AGT_RELOAD = "/Resources/Graphics/Icons/256x256/agt_reload.png";
        public static string ICON_256_AGT_RELOAD_DISABLED = "/Resources/Graphics/Icons/256x256/agt_reload_disabled.png";
        public static string ICON_256_AGT_RUNIT = "/Resources/Graphics/Icons/256x256/agt_runit.png";
        public static string ICON_256_AGT_RUNIT_DISABLED = "/Resources/Graphics/Icons/256x256/agt_runit_disabled.png";
        public static string ICON_256_AGT_STOP = "/Resources/Graphics/Icons/256x256/agt_stop.png";
        public static string ICON_256_AGT_STOP_DISABLED = "/Resources/Graphics/Icons/256x256/agt_stop_disabled.png";
        public static string ICON_256_AGT_UPDATE_MISC = "/Resources/Graphics/Icons/256x256/agt_update_misc.png";
        public static string ICON_256_AGT_UPDATE_MISC_DISABLED = "/Resources/Graphics/Icons/256x256/agt_update_misc_disabled.png";
        public static string ICON_256_AGT_WEB = "/Resources/Graphics/Icons/256x256/agt_web.png";
        public static string ICON_256_AGT_WEB_DISABLED = "/Resources/Graphics/Icons/256x256/agt_web_disabled.png";
        public static string ICON_256_AKTION = "/Resources/Graphics/Icons/256x256/aktion.png";
        public static string ICON_256_AKTION_DISABLED = "/Resources/Graphics/Icons/256x256/aktion_disabled.png";
        public static string ICON_256_ANYDVD = "/Resources/Graphics/Icons/256x256/AnyDVD.png";
        public static string ICON_256_ANYDVD_DISABLED = "/Resources/Graphics/Icons/256x256/AnyDVD_disabled.png";
        /// <summary>
        /// The fail variant keeps the base stem, appends "_Fail" and only then takes the disabled
        /// suffix. That gives this set four files (normal, disabled, failed and failed-disabled)
        /// that differ only in suffix.
        /// </summary>
        public static string ICON_256_ANYDVD_FAIL = "/Resources/Graphics/Icons/256x256/AnyDVD_Fail.png";
        public static string ICON_256_ANYDVD_FAIL_DISABLED = "/Resources/Graphics/Icons/256x256/AnyDVD_Fail_disabled.png";
        public static string ICON_256_APPLY = "/Resources/Graphics/Icons/256x256/apply.png";
        public static string ICON_256_APPLY_DISABLED = "/Resources/Graphics/Icons/256x256/apply_disabled.png";
        /// <summary>
        /// The arrow files carry a leading 1 in their names, and one pair adds a trailing 1 before
        /// the disabled suffix. Only the string decides which image loads, so match these entries
        /// against the files on disk rather than against the field names.
        /// </summary>
        public static string ICON_256_ARROWUP_BLUE = "/Resources/Graphics/Icons/256x256/1downarrow.png";
        public static string ICON_256_ARROWUP_BLUE_DISABLED = "/Resources/Graphics/Icons/256x256/1downarrow_disabled.png";
        public static string ICON_256_ARROWDOWN_BLUE = "/Resources/Graphics/Icons/256x256/1downarrow1.png";
        public static string ICON_256_ARROWDOWN_BLUE_DISABLED = "/Resources/Graphics/Icons/256x256/1downarrow1_disabled.png";
        public static string ICON_256_ARROWLEFT_BLUE = "/Resources/Graphics/Icons/256x256/1leftarrow.png";
        public static string ICON_256_ARROWLEFT_BLUE_DISABLED = "/Resources/Graphics/Icons/256x256/1leftarrow_disabled.png";
        public static string ICON_256_ARROWRIGHT_BLUE = "/Resources/Graphics/Icons/256x256/1rightarrow.png";
        public static string ICON_256_ARROWRIGHT_BLUE_DISABLED = "/Resources/Graphics/Icons/256x256/1rightarrow_disabled.png";
        public static string ICON_256_CANCEL = "/Resources/Graphics/Icons/256x256/cancel.png";
        public static string ICON_256_CANCEL_DISABLED = "/Resources/Graphics/Icons/256x256/cancel_disabled.png";
        public static string ICON_256_CONFIGURE = "/Resources/Graphics/Icons/256x256/configure.png";
        public static string ICON_256_CONFIGURE_DISABLED = "/Resources/Graphics/Icons/256x256/configure_disabled.png";
        public static string ICON_256_DECRYPTED = "/Resources/Graphics/Icons/256x256/decrypted.png";
        public static string ICON_256_DECRYPTED_DISABLED = "/Resources/Graphics/Icons/256x256/decrypted_disabled.png";
        public static string ICON_256_DEMO = "/Resources/Graphics/Icons/256x256/demo.png";
        public static string ICON_256_DEMO_DISABLED = "/Resources/Graphics/Icons/256x256/demo_disabled.png";
        public static string ICON_256_EDIT = "/Resources/Graphics/Icons/256x256/edit.png";
        public static string ICON_256_EDIT_DISABLED = "/Resources/Graphics/Icons/256x256/edit_disabled.png";
        public static string ICON_256_ENCRYPTED = "/Resources/Graphics/Icons/256x256/encrypted.png";
        public static string ICON_256_ENCRYPTED_DISABLED = "/Resources/Graphics/Icons/256x256/encrypted_disabled.png";
        public static string ICON_256_EXIT = "/Resources/Graphics/Icons/256x256/exit.png";
        public static string ICON_256_EXIT_DISABLED = "/Resources/Graphics/Icons/256x256/exit_disabled.png";
        public static string ICON_256_FILTER = "/Resources/Graphics/Icons/256x256/filter.png";
        public static string ICON_256_FILTER_DISABLED = "/Resources/Graphics/Icons/256x256/filter_disabled.png";
        public static string ICON_256_FOLDER_VIOLET = "/Resources/Graphics/Icons/256x256/folder_violet.png";
        public static string ICON_256_FOLDER_VIOLET_DISABLED = "/Resources/Graphics/Icons/256x256/folder_violet_disabled.png";
        public static string ICON_256_GAMES_KIDS = "/Resources/Graphics/Icons/256x256/games_kids.png";
        public static string ICON_256_GAMES_KIDS_DISABLED = "/Resources/Graphics/Icons/256x256/games_kids_disabled.png";
        public static string ICON_256_KATOMIC = "/Resources/Graphics/Icons/256x256/katomic.png";
        public static string ICON_256_KATOMIC_DISABLED = "/Resources/Graphics/Icons/256x256/katomic_disabled.png";
        public static string ICON_256_KBEMUSEDSRV = "/Resources/Graphics/Icons/256x256/kbemusedsrv.png";
        public static string ICON_256_KBEMUSEDSRV_DISABLED = "/Resources/Graphics/Icons/256x256/kbemusedsrv_disabled.png";
        public static string ICON_256_KEDIT = "/Resources/Graphics/Icons/256x256/kedit.png";
        public static string ICON_256_KEDIT_DISABLED = "/Resources/Graphics/Icons/256x256/kedit_disabled.png";
        public static string ICON_256_KSERVICES = "/Resources/Graphics/Icons/256x256/kservices.png";
        public static string ICON_256_KSERVICES_DISABLED = "/Resources/Graphics/Icons/256x256/kservices_disabled.png";
        public static string ICON_256_KVIEW = "/Resources/Graphics/Icons/256x256/kview.png";
        public static string ICON_256_KVIEW_DISABLED = "/Resources/Graphics/Icons/256x256/kview_disabled.png";
        public static string ICON_256_LPHOTO = "/Resources/Graphics/Icons/256x256/lphoto.png";
        public static string ICON_256_LPHOTO_DISABLED = "/Resources/Graphics/Icons/256x256/lphoto_disabled.png";
        public static string ICON_256_LSONGS = "/Resources/Graphics/Icons/256x256/lsongs.png";
        public static string ICON_256_LSONGS_DISABLED = "/Resources/Graphics/Icons/256x256/lsongs_disabled.png";
        public static string ICON_256_MAGIC8BALL = "/Resources/Graphics/Icons/256x256/magic8ball.png";
        public static string ICON_256_MAGIC8BALL_DISABLED = "/Resources/Graphics/Icons/256x256/magic8ball_disabled.png";
        public static string ICON_256_MESSAGEBOX_WARNING = "/Resources/Graphics/Icons/256x256/messagebox_warning.png";
        public static string ICON_256_MESSAGEBOX_WARNING_DISABLED = "/Resources/Graphics/Icons/256x256/messagebox_warning_disabled.png";
        public static string ICON_256_MP3 = "/Resources/Graphics/Icons/256x256/mp3.png";
        public static string ICON_256_MP3_DISABLED = "/Resources/Graphics/Icons/256x256/mp3_disabled.png";
        public static string ICON_256_MULTIMEDIA = "/Resources/Graphics/Icons/256x256/multimedia.png";
        public static string ICON_256_MULTIMEDIA_DISABLED = "/Resources/Graphics/Icons/256x256/multimedia_disabled.png";
        /// <summary>
        /// A numbered field like this one points at a separate file with its own stem. It is not a
        /// size or state variant of the unnumbered image, and it has its own disabled twin.
        /// </summary>
        public static string ICON_256_MULTIMEDIA2 = "/Resources/Graphics/Icons/256x256/multimedia2.png";
        public static string ICON_256_MULTIMEDIA2_DISABLED = "/Resources/Graphics/Icons/256x256/multimedia2_disabled.png";
        public static string ICON_256_NOATUN = "/Resources/Graphics/Icons/256x256/noatun.png";
        public static string ICON_256_NOATUN_DISABLED = "/Resources/Graphics/Icons/256x256/noatun_disabled.png";
        /// <summary>
        /// File names in this folder mix cases, as here with a leading capital, and the strings
        /// copy each name exactly. A new entry should copy its file name the same way rather than
        /// normalise the case.
        /// </summary>
        public static string ICON_256_PASSKEY = "/Resources/Graphics/Icons/256x256/Passkey.png";
        public static string ICON_256_PASSKEY_DISABLED = "/Resources/Graphics/Icons/256x256/Passkey_disabled.png";
        /// <summary>
        /// As in the earlier fail set, the failed image appends "_Fail" to the stem, and its
        /// disabled twin appends the disabled suffix after that.
        /// </summary>
        public static string ICON_256_PASSKEY_FAIL = "/Resources/Graphics/Icons/256x256/Passkey_Fail.png";
        public static string ICON_256_PASSKEY_FAIL_DISABLED = "/Resources/Graphics/Icons/256x256/Passkey_Fail_disabled.png";
        public static string ICON_256_PLAYER_EJECT = "/Resources/Graphics/Icons/256x256/player_eject.png";
        public static string ICON_256_PLAYER_EJECT_DISABLED = "/Resources/Graphics/Icons/256x256/player_eject_disabled.png";
        public static string ICON_256_PLAYER_TIME = "/Resources/Graphics/Icons/256x256/player_time.png";
        public static string ICON_256_PLAYER_TIME_DISABLED = "/Resources/Graphics/Icons/256x256/player_time_disabled.png";
        public static string ICON_256_RATINGS_UNLOCK = "/Resources/Graphics/Icons/256x256/ratings_unlock.png";
        public static string ICON_256_RATINGS_UNLOCK_DISABLED = "/Resources/Graphics/Icons/256x256/ratings_unlock_disabled.png";
        /// <summary>
        /// This file name contains a space, so any code that splits, tokenises or builds these
        /// paths must not treat whitespace as a separator.
        /// </summary>
        public static string ICON_256_SERVICE_MANAGER = "/Resources/Graphics/Icons/256x256/Service Manager.png";
        public static string ICON_256_SERVICE_MANAGER_DISABLED = "/Resources/Graphics/Icons/256x256/Service Manager_disabled.png";
        public static string ICON_256_SOFTWAREDEVELOPMENT = "/Resources/Graphics/Icons/256x256/software-development.png";
        public static string ICON_256_SOFTWAREDEVELOPMENT_DISABLED = "/Resources/Graphics/Icons/256x256/software-development_disabled.png";
        /// <summary>
        /// This stem breaks from the lowercase pattern of its neighbours and carries its own size
        /// tag. Its disabled twin keeps that whole stem and appends the suffix after it.
        /// </summary>
        public static string ICON_256_SORT = "/Resources/Graphics/Icons/256x256/Sort_230X256.png";
        public static string ICON_256_SORT_DISABLED = "/Resources/Graphics/Icons/256x256/Sort_230X256_disabled.png";
        public static string ICON_256_UTILITIES = "/Resources/Graphics/Icons/256x256/utilities.png";
        public static string ICON_256_UTILITIES_DISABLED = "/Resources/Graphics/Icons/256x256/utilities_disabled.png";

        /// <summary>
        /// Media Icons
        /// </summary>

        public static string ICON_DISC_BLUE = "/Resources/Graphics/Icons/MIME/Blue_128x128.png";
        /// <summary>
        /// Disc images live in the MIME folder and have no disabled twins. Each of the colour and
        /// format entries in this group carries a 128x128 tag in its file name.
        /// </summary>
        public static string ICON_DISC_GOLD = "/Resources/Graphics/Icons/MIME/Gold_128x128.png";
        public static string ICON_DISC_SILVER = "/Resources/Graphics/Icons/MIME/Silver_128x128.png";
        public static string ICON_DISC_BLURAY = "/Resources/Graphics/Icons/MIME/BluRay_128x128.png";
        public static string ICON_DISC_BLURAY4K = "/Resources/Graphics/Icons/MIME/BluRay4K_128x128.png";
        public static string ICON_DISC_DVD = "/Resources/Graphics/Icons/MIME/DVD_128x128.png";
        /// <summary>
        /// The generic file entry points at a film strip image tagged 320x320, so its stem matches
        /// neither the field name nor the 128x128 size of the other discs.
        /// </summary>
        public static string ICON_DISC_FILE = "/Resources/Graphics/Icons/MIME/FilmStrip_Red_320x320.png";

        /// <summary>
        /// Mode Icons
        /// </summary>

        public static string ICON_MODE_AUDIO = "/Resources/Graphics/Icons/Modes/Audio_256x256.png";
        /// <summary>
        /// In the Modes folder the disabled twin appends "_Disabled" with a capital D after the
        /// size tag, unlike the lowercase suffix in the 256x256 and Transport folders. A disabled
        /// path therefore cannot be derived from an enabled one by one fixed rule across folders.
        /// </summary>
        public static string ICON_MODE_AUDIO_DISABLED = "/Resources/Graphics/Icons/Modes/Audio_256x256_Disabled.png";
        /// <summary>
        /// The numbered mode fields are alternative pictures for the same mode, and their files add
        /// a descriptive word to the stem. The second video picture puts that word before the size
        /// tag, while the other numbered entries put it after.
        /// </summary>
        public static string ICON_MODE_AUDIO2 = "/Resources/Graphics/Icons/Modes/Audio_256x256_RedNote.png";
        public static string ICON_MODE_AUDIO2_DISABLED = "/Resources/Graphics/Icons/Modes/Audio_256x256_RedNote_Disabled.png";
        public static string ICON_MODE_IMAGE = "/Resources/Graphics/Icons/Modes/Image_256x256.png";
        public static string ICON_MODE_IMAGE_DISABLED = "/Resources/Graphics/Icons/Modes/Image_256x256_Disabled.png";
        public static string ICON_MODE_IMAGE2 = "/Resources/Graphics/Icons/Modes/Image_256x256_Photos.png";
        public static string ICON_MODE_IMAGE2_DISABLED = "/Resources/Graphics/Icons/Modes/Image_256x256_Photos_Disabled.png";
        public static string ICON_MODE_VIDEO = "/Resources/Graphics/Icons/Modes/Video_256x256.png";
        public static string ICON_MODE_VIDEO_DISABLED = "/Resources/Graphics/Icons/Modes/Video_256x256_Disabled.png";
        public static string ICON_MODE_VIDEO2 = "/Resources/Graphics/Icons/Modes/Video-Film2_256x256.png";
        public static string ICON_MODE_VIDEO2_DISABLED = "/Resources/Graphics/Icons/Modes/Video-Film2_256x256_Disabled.png";
        public static string ICON_MODE_VIDEO3 = "/Resources/Graphics/Icons/Modes/Video_256x256_FilmReel.png";
        public static string ICON_MODE_VIDEO3_DISABLED = "/Resources/Graphics/Icons/Modes/Video_256x256_FilmReel_Disabled.png";
        public static string ICON_MODE_BOXEE = "/Resources/Graphics/Icons/Modes/Boxee_256x256.png";
        public static string ICON_MODE_BOXEE_DISABLED = "/Resources/Graphics/Icons/Modes/Boxee_256x256_Disabled.png";
        /// <summary>
        /// These two entries are the only mode images tagged 512x512. Their disabled twins still
        /// follow the folder's capital "_Disabled" rule.
        /// </summary>
        public static string ICON_MODE_PLEXMC = "/Resources/Graphics/Icons/Modes/PlexMC_512x512.png";
        public static string ICON_MODE_PLEXMC_DISABLED = "/Resources/Graphics/Icons/Modes/PlexMC_512x512_Disabled.png";
        public static string ICON_MODE_PLEXMCM = "/Resources/Graphics/Icons/Modes/PlexMC-Mobile_512x512.png";
        public static string ICON_MODE_PLEXMCM_DISABLED = "/Resources/Graphics/Icons/Modes/PlexMC-Mobile_512x512_Disabled.png";
        public static string ICON_MODE_SETUP = "/Resources/Graphics/Icons/Modes/Setup_256x256.png";
        public static string ICON_MODE_SETUP_DISABLED = "/Resources/Graphics/Icons/Modes/Setup_256x256_Disabled.png";

        /// <summary>
        /// Rating Icons
        /// </summary>

        public static string ICON_RATING_X = "/Resources/Graphics/Icons/Ratings/0100_X_256x120.png";
        /// <summary>
        /// Rating files start with a four-digit number, and these fields are declared in ascending
        /// order of that number, so a name-sorted listing of the folder shows them in the same
        /// order. Every rating file is tagged 256x120, and none has a disabled twin.
        /// </summary>
        public static string ICON_RATING_UR = "/Resources/Graphics/Icons/Ratings/0400_UR_256x120.png";
        public static string ICON_RATING_NC17 = "/Resources/Graphics/Icons/Ratings/1000_NC17_256x120.png";
        public static string ICON_RATING_TVMA = "/Resources/Graphics/Icons/Ratings/2000_TVMA_256x120.png";
        public static string ICON_RATING_R = "/Resources/Graphics/Icons/Ratings/3000_R_256x120.png";
        public static string ICON_RATING_TV14 = "/Resources/Graphics/Icons/Ratings/4000_TV14_256x120.png";
        public static string ICON_RATING_PG13 = "/Resources/Graphics/Icons/Ratings/5000_PG13_256x120.png";
        public static string ICON_RATING_PG = "/Resources/Graphics/Icons/Ratings/6000_PG_256x120.png";
        public static string ICON_RATING_G = "/Resources/Graphics/Icons/Ratings/7000_G_256x120.png";
        public static string ICON_RATING_TVY7 = "/Resources/Graphics/Icons/Ratings/8000_TVY7_256x120.png";
        public static string ICON_RATING_TVY = "/Resources/Graphics/Icons/Ratings/9000_TVY_256x120.png";
        
        /// <summary>
        /// Transport Icons
        /// </summary>

        public static string ICON_TRANSPORT_EJECT = "/Resources/Graphics/Icons/Transport/player_eject.png";
        /// <summary>
        /// Transport uses the lowercase "_disabled" suffix. Its eject image is a separate file from
        /// the eject pair in the 256x256 folder, so the two eject fields are not interchangeable
        /// paths.
        /// </summary>
        public static string ICON_TRANSPORT_EJECT_DISABLED = "/Resources/Graphics/Icons/Transport/player_eject_disabled.png";
        /// <summary>
        /// The field and file words differ here (next versus end), and later in this group rewind
        /// is shortened to rew, so search by file stem as well as field name when tracing an image.
        /// </summary>
        public static string ICON_TRANSPORT_NEXT = "/Resources/Graphics/Icons/Transport/player_end.png";
        public static string ICON_TRANSPORT_NEXT_DISABLED = "/Resources/Graphics/Icons/Transport/player_end_disabled.png";
        public static string ICON_TRANSPORT_FORWARD = "/Resources/Graphics/Icons/Transport/player_forward.png";
        public static string ICON_TRANSPORT_FORWARD_DISABLED = "/Resources/Graphics/Icons/Transport/player_forward_disabled.png";
        public static string ICON_TRANSPORT_PAUSE = "/Resources/Graphics/Icons/Transport/player_pause.png";
        public static string ICON_TRANSPORT_PAUSE_DISABLED = "/Resources/Graphics/Icons/Transport/player_pause_disabled.png";
        public static string ICON_TRANSPORT_PLAY = "/Resources/Graphics/Icons/Transport/player_play.png";
        public static string ICON_TRANSPORT_PLAY_DISABLED = "/Resources/Graphics/Icons/Transport/player_play_disabled.png";
        public static string ICON_TRANSPORT_REWIND = "/Resources/Graphics/Icons/Transport/player_rew.png";
        public static string ICON_TRANSPORT_REWIND_DISABLED = "/Resources/Graphics/Icons/Transport/player_rew_disabled.png";
        public static string ICON_TRANSPORT_STOP = "/Resources/Graphics/Icons/Transport/player_stop.png";
        public static string ICON_TRANSPORT_STOP_DISABLED = "/Resources/Graphics/Icons/Transport/player_stop_disabled.png";
        /// <summary>
        /// The restart pair points at files named for a quick restart. They keep the same lowercase
        /// disabled suffix as the rest of the folder.
        /// </summary>
        public static string ICON_TRANSPORT_RESTART = "/Resources/Graphics/Icons/Transport/quick_restart.png";
        public static string ICON_TRANSPORT_RESTART_DISABLED = "/Resources/Graphics/Icons/Transport/quick_restart_disabled.png";
        /// <summary>
        /// The three fields ending this group point at capitalised Transport_ files and have no
        /// disabled twins, so a control using them gets no disabled image from this class.
        /// </summary>
        public static string ICON_TRANSPORT_VPPLAY = "/Resources/Graphics/Icons/Transport/Transport_Play.png";
        public static string ICON_TRANSPORT_VPPAUSE = "/Resources/Graphics/Icons/Transport/Transport_Pause.png";
        public static string ICON_TRANSPORT_VPSTOP = "/Resources/Graphics/Icons/Transport/Transport_Stop.png";

        /// <summary>
        /// CoverArt Icons
        /// </summary>

        public static string ICON_COVERART_AUDIO_ORANGE = "/Resources/Graphics/Icons/CoverArt/Audio/Orange.png";
        /// <summary>
        /// Cover art is split by media kind into folders that each hold a file called Orange.png,
        /// so only the folder tells these paths apart. Copying a line and forgetting to change the
        /// folder gives a valid path to the wrong picture.
        /// </summary>
        public static string ICON_COVERART_IMAGE_ORANGE = "/Resources/Graphics/Icons/CoverArt/Image/Orange.png";
        public static string ICON_COVERART_VIDEO_ORANGE = "/Resources/Graphics/Icons/CoverArt/Video/Orange.png";
        public static string ICON_COVERART_DVD_ORANGE = "/Resources/Graphics/Icons/CoverArt/DVD/Orange.png";
        /// <summary>
        /// This is the only cover art entry stored as JPEG rather than PNG. The string must keep
        /// ".jpg" because nothing here adds or checks extensions.
        /// </summary>
        public static string ICON_COVERART_VIDEO_INGOBLUE = "/Resources/Graphics/Icons/CoverArt/Video/IngoBlue.jpg";

        /// <summary>
        /// Glyph Icons
        /// </summary>

        public static string ICON_GLYPH_SCROLL_UP_AVAILABLE = "/Resources/Graphics/Icons/Glyphs/scroll_up_available.png";
        /// <summary>
        /// Only the available state of each scroll glyph is listed, with no disabled or unavailable
        /// counterpart in this class. Both files sit in the Glyphs folder and use lowercase names.
        /// </summary>
        public static string ICON_GLYPH_SCROLL_DOWN_AVAILABLE = "/Resources/Graphics/Icons/Glyphs/scroll_down_available.png";
    }
}
