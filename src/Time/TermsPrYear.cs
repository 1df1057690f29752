/*
 * Lists the allowed term counts per year; each value divides twelve evenly.
 */
namespace Elvezo.Core.Time;

public enum TermsPrYear
{
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Six = 6,
    Twelve = 12
}
