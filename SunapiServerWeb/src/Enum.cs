/*
 * Declares the content-type and time-delimiter options, plus the custom status codes and their
 * description text used for SUNAPI-style error responses.
 */
namespace SunapiServerWeb
{
    /// <summary>
    /// Defines the HTTP content type.
    /// </summary>
    public enum CONTENT_TYPE
    {
        JSON,
        TEXT,
        XML
    };

    public enum TIME_DELIMITER_TYPE
    {
        NONE,
        SPACE,
        T
    };
}

namespace SunapiServerWeb.Datastructure
{
    /// <summary>
    /// These codes lie outside the standard HTTP ranges (490–491, 600–613, 700–701), so each
    /// Description string carries the reason text, which can be read back through reflection on the
    /// member's DescriptionAttribute. The Description can differ from the member name:
    /// RequestedParameterIsNotFound is described only as "Not Found".
    /// </summary>
    public enum SunapiHttpStatusCode
    {
        [global::System.ComponentModel.Description("Account Blocked")]
        AccountBlocked = 490,
        [global::System.ComponentModel.Description("Additional Password Required")]
        AdditionalPasswordRequired = 491,
        [global::System.ComponentModel.Description("Submenu Not Found")]
        InvalidSubmenu = 600,
        [global::System.ComponentModel.Description("Action Not Found")]
        InvalidAction = 601,
        [global::System.ComponentModel.Description("Invalid Parameter(s)")]
        InvalidParameter = 602,
        [global::System.ComponentModel.Description("Missing Required Parameter(s)")]
        MissingRequiredParameter = 603,
        [global::System.ComponentModel.Description("Invalid Input Value(s)")]
        InvalidValue = 604,
        [global::System.ComponentModel.Description("List Full")]
        ListIsFull = 605,
        [global::System.ComponentModel.Description("Duplicate Value")]
        DuplicateValue = 606,
        [global::System.ComponentModel.Description("Unknown Error")]
        UnknownError = 607,
        [global::System.ComponentModel.Description("Feature(s) Not Implemented OR Not Supported")]
        FeatureNotImplementedOrNotsupported = 608,
        [global::System.ComponentModel.Description("Not Authorized")]
        NotAuthorized = 609,
        [global::System.ComponentModel.Description("Cannot Access Resource")]
        CannotAccessResource = 610,
        [global::System.ComponentModel.Description("Invalid File")]
        InvalidFile = 611,
        [global::System.ComponentModel.Description("Configuration Not Found")]
        ConfigurationNotFound = 612,
        [global::System.ComponentModel.Description("Tried to set values at once that can't be set simultaneously")]
        CannotSetSimultaneously = 613,
        [global::System.ComponentModel.Description("Not Found")]
        RequestedParameterIsNotFound = 700,
        [global::System.ComponentModel.Description("Invalid XML")]
        ErrorInXMLFile = 701,
    }
}
