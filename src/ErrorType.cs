/// <summary>
/// Names five error kinds with fixed integer values 0 through 4.
/// </summary>
public enum ErrorType
{
    loginError = 0,
    emailValidation = 1,
    ApiValidation = 2,
    InternetConnection = 3,
    AskQuestionEmpty = 4,
}
