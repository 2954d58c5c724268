/*
 * Saved state of the chosen candidate: alignment, gender, level and progress.
 */
using UnityEngine;
using Alvedex;

public class CandidateModel : BaseModel
{
    public string alignment;
    public string gender;
    public int level;
    public BigInteger progress = new BigInteger();
}
