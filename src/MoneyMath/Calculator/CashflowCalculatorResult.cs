/*
 * Declares a result class that carries no members.
 */
namespace Elvezo.Core.MoneyMath.Calculator
{
    public class CashflowCalculatorResult
    {
    }
}
