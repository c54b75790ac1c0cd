/*
 * Counts mistakes and turns them into a score out of 100. Each of six mistakes costs 100/6 points,
 * the result is floored, and it is clamped at 0.
 */
using UnityEngine;

public class ScoreSingleManager : _Singleton<ScoreSingleManager> {

    double currentScoreNumber;

    public double wroneIndex;

    double totalScoreNumber = 100;

    double totalWroneIndex = 6;


    public double GetScoreNumber() 
    {
        if (wroneIndex == 0)
        {
            return totalScoreNumber;
        }
        else
        {
            // For example, one mistake gives 100 - 16.67 = 83.33, floored to 83; two give 66;
            // three give 50.
            currentScoreNumber = totalScoreNumber - (wroneIndex / totalWroneIndex) * totalScoreNumber;

            // Six or more mistakes give 0 or less, which is clamped to 0.
            if (currentScoreNumber <= 0)
                currentScoreNumber = 0;
            return System.Math.Floor(currentScoreNumber);
        }
    }

    public void ChoseWroneScroe()
    {
        wroneIndex++;
    }
}
