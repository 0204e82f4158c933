namespace IXVEVO.DeviceServices.Definitions
{
    /// <summary>
    /// Undefined is the zero member, so it is the default when no acknowledgement type is set.
    /// </summary>
    public enum AcknowledgementTypeEnum
    {
        /// <summary>
        /// Undefined Value
        /// </summary>
        Undefined,

        /// <summary>
        /// If ink duration for device is greared above specified timeframe notifies a user that things could possibly go poorly 
        /// </summary>
        Ink,

        /// <summary>
        /// If the device has an unknown alert the usre should be told the experience may degrade and to contact Support
        /// </summary>
        SupportMsg
    }
    
    /// <summary>
    /// Members take implicit values in declaration order, so insert new ones only at the end if the
    /// numbers are stored or exchanged.
    /// </summary>
    public enum AlertDetailsConsumableTypeEnum
    {
        Undefined,
        unknown = Undefined,

        AdfPickupRoller,

        AdfRollerMaintenance,

        AdfSeparationReverseRoller,

        AdfMaintKit,

        Cleaner,

        Developer,

        Fuser,

        ImageCleaningKit,

        ImageDrum,

        ImageFuserKit,

        ImageRollerKit,

        ImageTransferKit,

        Ink,

        InkCartridge,

        InkCollectionUnit,

        InkRibbon,

        InkTank,

        LabelCartridge,

        LargeCapacityInkAccessory,

        MaintenanceCartridge,

        MaintenanceKit,

        PaperTransferBelt,

        PreventiveMaintenanceKit,

        Printhead,

        StapleCartridge,

        Toner,

        TonerCartridge,

        TonerCollectionUnit,

        IntroInkSupply,

        IntroInkCartridge,

        IntroPrinthead,

        TrayRoller,

        RechargeableToner
    }
    
    /// <summary>
    /// Member names are used as they stand, including the spelling RearDooEnum; renaming one
    /// changes its name in any serialized or parsed text.
    /// </summary>
    public enum AlertDetailsDoorCoverLocationEnum
    {
        Undefined,
        unknown = Undefined,

        ADFCoverEnum,

        FrontDoorEnum,

        CoverEnum,

        LeftDoorEnum,

        LowerLeftDoorEnum,

        PhaDoorEnum,

        RearDooEnum,

        LowerRightDoorEnum,

        UpperRightDoorEnum,

        Drawer1Enum,

        Drawer2Enum,

        Drawer3Enum,

        JamDoorDrawer1Enum,

        JamDoorDrawer2Enum,

        JamDoorDrawer3Enum,

        YCutterCover
    }

    /// <summary>
    /// Implicit numbering: keep the order of existing members stable.
    /// </summary>
    public enum AlertDetailsInputBinEnum
    {
        Undefined,

        ADF,

        All,

        CdTray,

        Flatbed,

        ManualFeed,

        MultiPurpose_Tray,

        PhotoTray,

        PrinterSelect,

        RearTray,

        Roll1,

        Roll2,

        Roll3,

        Roll4,

        Roll5,

        Roll6,

        TopFeedTray,

        Tray1,

        Tray2,

        Tray3,

        Tray4,

        Tray5,

        Tray6
    }
    
    public enum AlertDetailsJamClearAccessLocationEnum
    {
        Undefined,

        ADFCover,

        FinisherBin,

        FrontDoor,

        Cover,

        RearDoor,

        LowerRightDoor,

        UpperRightDoor,

        RightDoor,

        RightDoorAndDuplexer,

        Tray1,

        Tray2,

        Tray3,

        Tray4,

        Tray5,

        Tray6,

        Tray1AndRearDoor,

        Tray2AndRearDoor,

        Tray3AndRearDoor,

        LeftDoor,

        LeftDoorAndDuplexer
    }
    
    /// <summary>
    /// UnknownJamLocation is separate from Undefined, the zero default, which means no value was
    /// assigned.
    /// </summary>
    public enum AlertDetailsJamLocationEnum
    {
        /// <summary>
        /// Undefined jam location
        /// </summary>
        Undefined,
        unknown = Undefined,

        /// <summary>
        /// ADF jam location
        /// </summary>
        Adf,

        /// <summary>
        /// Cartridge area jam location (for presis only)
        /// </summary>
        CartridgeArea,

        /// <summary>
        /// Duplexer jam location
        /// </summary>
        Duplexer,

        /// <summary>
        /// Duplexer entry jam location
        /// </summary>
        DuplexerEntry,

        /// <summary>
        /// Duplexer exit jam location
        /// </summary>
        DuplexerExit,

        /// <summary>
        /// Finisher input jam location
        /// </summary>
        FinisherInput,

        /// <summary>
        /// Finisher stack jam location
        /// </summary>
        FinisherStack,

        /// <summary>
        /// Input path jam location
        /// </summary>
        InputPath,

        /// <summary>
        /// Output bin jam location
        /// </summary>
        OutputBin,

        /// <summary>
        /// Platen area jam location (Flatbed scanner jams for 7k?)
        /// </summary>
        PlatenArea,

        /// <summary>
        /// Print paper path jam location
        /// </summary>
        PrintPaperPath,

        /// <summary>
        /// Rear door jam location
        /// </summary>
        RearDoor,

        /// <summary>
        /// Right door jam location
        /// </summary>
        RightDoor,

        /// <summary>
        /// Service station jam location
        /// </summary>
        ServiceStation,

        /// <summary>
        /// Tray 1 jam location. Synonymous with other side paper cassette tray in North America.
        /// </summary>
        Tray1,

        /// <summary>
        /// Tray 2 jam location. Synonymous with bottom paper cassette tray in North America.
        /// </summary>
        Tray2,

        /// <summary>
        /// Tray 3 jam location. Second bottom paper cassette tray in North America
        /// </summary>
        Tray3,

        /// <summary>
        /// Tray 4 jam location
        /// </summary>
        Tray4,

        /// <summary>
        /// Tray 5 jam location
        /// </summary>
        Tray5,

        /// <summary>
        /// Tray 6 jam location
        /// </summary>
        Tray6,

        /// <summary>
        /// Turn roller jam location
        /// </summary>
        TurnRoller,

        /// <summary>
        /// Appended last, so the numbers of the earlier members keep their values.
        /// </summary>
        UnknownJamLocation
    }

    /// <summary>
    /// Names encode the media size where present, for example na_letter_85x11in for 8.5 by 11
    /// inches. Roll sizes use 0 for the open length, as in roll_c_17x0in. Since members are used by
    /// name, do not rename them.
    /// </summary>
    public enum AlertDetailsMediaSizeEnum
    {
        Undefined,

        Item10x15,

        any,

        architecturea,

        architectureb,

        architecturec,

        architectured,

        architecturee,

        custom_catalog_6x9in,

        custom_photo_4x8in,

        isoc4,

        jpn_chou2_1111x146mm,

        na_12x12_12x12in,

        na_5x7_5x7in,

        na_6x9_6x9in,

        na_a2_4375x575in,

        na_letter_85x11in,

        na_legal_85x14in,

        na_edp_11x14in,

        na_euredp_12x14in,

        na_c_17x22in,

        na_d_22x34in,

        na_e_34x44in,

        na_executive_725x105in,

        na_foolscap_85x13in,

        na_govtlegal_8x13in,

        na_govtletter_8x10in,

        na_index3x5_3x5in,

        na_index4x6_4x6in,

        na_index5x8_5x8in,

        na_ledger_11x17in,

        na_legal_216x340mm,

        na_number10_4125x95in,

        na_number6_433x906in,

        na_number9_3875x8875in,

        na_monarch_3875x75in,

        na_tabloidextra_12x18in,

        iso_a0_841x1189mm,

        iso_a1_594x841mm,

        iso_a2_420x594mm,

        iso_a3_297x420mm,

        iso_a4_210x297mm,

        iso_a5rot_148x210mm,

        iso_a5_148x210mm,

        iso_a6_105x148mm,

        iso_b1_707x1000mm,

        iso_b2_500x707mm,

        iso_b3_353x500mm,

        iso_b5_envelope_176x250mm,

        iso_b6_125x176mm,

        iso_c0_917x1297mm,

        iso_c1_648x917mm,

        iso_c2_458x648mm,

        iso_c3_324x458mm,

        iso_c4_229x324mm,

        iso_ra3_305x430mm,

        iso_ra4_215x305mm,

        iso_sra3_320x450mm,

        iso_sra4_225x320mm,

        jis_b1_728x1030mm,

        jis_b2_515x728mm,

        jis_b3_364x515mm,

        jis_b4_257x364mm,

        jis_b5_182x257mm,

        na_arche1_30x42in,

        na_arche2_26x38in,

        na_arche3_27x39in,

        om_folio_210x330mm,

        om_foliosp_215x315mm,

        om_largephoto_200x300mm,

        om_photo_89x127mm,

        om_smallphoto_100x150mm,

        oversizea1,

        oversizea2,

        prc_8k_270x390mm,

        prc_16k_195x270mm,

        prc_8k_260x368mm,

        prc_16k_184x260mm,

        prc_8k_273x394mm,

        prc_16k_197x273mm,

        roll_arche1_30x0in,

        roll_arche2_26x0in,

        roll_arche3_27x0in,

        rollarchitectureb,

        rollarchitecturec,

        rollarchitectured,

        rollarchitecturee,

        roll_c_17x0in,

        roll_d_22x0in,

        roll_e_34x0in,

        roll_f_44x0in,

        roll_jis_b1_728x0mm,

        roll_jis_b2_515x0mm,

        roll_jis_b3_364x0mm,

        roll_ledger_11x0in,

        roll_na_a0_331x0in,

        roll_na_a1_234x0in,

        roll_na_a2_165x0in,

        roll_na_a3_117x0in,

        roll_na_b1_278x0in,

        roll_na_b2_197x0in,

        roll_na_b3_139x0in,

        roll_na_c0_361x0in,

        roll_na_c2_180x0in,

        roll_na_c3_128x0in,

        roll_superb_13x0in,

        tabloidplus_wide_11x17in,

        jpn_hagaki_100x148mm,

        jpn_oufuku_148x200mm,

        jpn_oufukurot_148x200mm,

        jpn_chou3_120x235mm,

        jpn_chou4_90x205mm,

        iso_b5_176x250mm,

        iso_c5_162x229mm,

        iso_c6_114x162mm,

        iso_dl_110x220mm,

        custom,

        custom_hpgreetingcardenv_44x6in,

        custom_photo_4x12in,

        custom_photo_4x5in,

        na_superb_13x19in,

        custom_photocabinet_120x165mm,

        custom_photo2lsizecard_127x178mm,

        na_invoice_55x85in,

        jis_b6_128x182mm,

        na_personal_3625x65in,

        iso_b4_250x353mm,

        b5
    }

    /// <summary>
    /// Implicit numbering from Undefined at zero; add new media types only at the end.
    /// </summary>
    public enum AlertDetailsMediaTypeEnum
    {
        Undefined,

        Auto,

        Plain,

        HPLaserJet90gsm,

        HPColorLaser105gsm,

        HPMatte120gsm,

        HPMatte160gsm,

        HPMatteCover200gsm,

        HPGlossy120gsm,

        HPGlossy130gsm,

        HPGlossy160gsm,

        HPTrifoldBrochureGlossy,

        HPGlossPhoto220gsm,

        HPEcoSMARTLite,

        Light,

        Midweight,

        Heavy,

        ExtraHeavy,

        Cardstock,

        Glossy,

        HeavyGlossy,

        Inkjet,

        InkjetHagaki,

        InkjetPrintableCD_DVD,

        ExtraHeavyGloss,

        CardstockGlossy,

        Specialty,

        TransparencyInkjet,

        TransparencyColorLaser,

        LightGlossy,

        Labels,

        MatteBrochure,

        Stationeryletterhead,

        Envelope,

        Stationerypreprinted,

        Stationeryprepunched,

        Color,

        Bond,

        Recycled,

        Rough,

        HeavyRough,

        ToughPaper,

        FilmOpaque,

        Transparency,

        Vellum,

        ExtraLight,

        PhotoSatin,

        PolySatin,

        PremiumGloss,

        PremiumSatin,

        UniversalGloss,

        UniversalSatin,

        Intermediate,

        Vellum1,

        Glossy1,

        HPPhoto,

        HPPhotoPlus,

        HPPremiumCover,

        HPPremiumPlusPhoto,

        Blueprint,

        GenericNaturalTracingPaperEraseResistant
    }
 
    /// <summary>
    /// Undefined is the zero default; Auto is a real value and differs from it.
    /// </summary>
    public enum AlertDetailsOutputBinEnum
    {
        Undefined,

        Auto,

        Basket,

        ExternalStacker,

        MediaFolder,

        Stacker,

        Other,

        OutputBin1,

        OutputBin2
    }

    /// <summary>
    /// Unlike the other enums here, Undefined is last, so the default value (zero) is Error rather
    /// than Undefined. Code that compares severities by number should note that lower values are
    /// the more severe ones.
    /// </summary>
    public enum AlertSeverity
    {
        /// <summary>
        /// Alert is directly impacting the functionality of the printer and requires user action to resume or continue operation
        /// </summary>
        Error,

        /// <summary>
        /// Similar to an error alert, but will clear on the user performing a power cycle of the printer
        /// </summary>
        StrictWarning,

        /// <summary>
        /// Alert is indicating a user relevent error condition but printing may resume without user intervention
        /// </summary>
        Warning,

        /// <summary>
        /// An information alert which typically carries some form of advisement to the user about a maintenance operation
        /// or system state change.
        /// </summary>
        Info,

        /// <summary>
        /// Undefined, severity not mapped
        /// </summary>
        Undefined
    }
}
