/*
 * The three states a financial year can take, stored as 0, 1 and 2.
 */
namespace Application.Common.Enums;

public enum FinancialYearState
{
    Close = 0,
    Open = 1,
    Limit = 2
}
