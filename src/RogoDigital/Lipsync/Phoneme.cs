/*
 * Ten phoneme groups; the unassigned default, 0, is AI, and Rest is 9.
 */
namespace RogoDigital.Lipsync
{
    public enum Phoneme
    {
        AI,
        E,
        U,
        O,
        CDGKNRSThYZ,
        FV,
        L,
        MBP,
        WQ,
        Rest
    }
}
