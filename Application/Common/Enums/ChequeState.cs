namespace Application.Common.Enums;

/// <summary>
/// Values are not contiguous (no 4, 8, 14–16 or 24); keep every number fixed, since an int converts
/// to a member by value.
/// </summary>
public enum ChequeState
{
    /// <summary>
    /// Zero is the default of an unset ChequeState field.
    /// </summary>
    none = 0,
    MojodDaftarCheck = 1,
    PardakhtKharji = 2,
    PardakhtShakhsi = 3,
    KhabandehBank = 5,
    VosolKhabBank = 6,
    BargashtKhabBank = 7,
    BargashtKharji = 9,
    EsterdadKharji = 10,
    VoosolShakhsi = 11,
    BargashtShakhsi = 12,
    EsterdadShakhsi = 13,
    DaryaftiEsterdadi = 17,   // mablaghe cheque darayaftishodeh baraye cheque eslahi(daryaftinasazgar)hast
    DayaftiBargashtiDasti = 18,   // mablaghe cheque daryaftishodeh baraye cheque ghabele bazgasht hast
    DaraftVoosolSandogh = 19,   // mablaghe cheque vosool shodeh baraye cheque vosool shodeh az sandogh hast
    VoosolBarghashtSandogh = 20,   // mablaghe cheque vosool shodeh baraye cheque vosool shodeh (bargashti)az sandogh hast
    KhabandanBarghashti = 21,   // mablaghe cheque bargashti baraye cheque ke khabandan shodeh hast
    ChequeTazminiDayafti = 22,  // cheque tazminidar o daryafti baraye cheque bargashti
    ChequeTazminiPardakhti = 23,  // cheque tazminidar o pardakhti baraye cheque bargashti
    EsterdadChequeTazminiDayafti = 25,  // cheque esterdadi baraye cheque tazminidar o daryafti
    EsterdadChequeTazminiPardakhti = 26,  // cheque esterdadi baraye cheque tazminidar o pardakhti
}
