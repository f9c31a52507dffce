/*
 * Stage node linked to a next node. GenerateStage forwards to an overridable Generate, which is
 * empty here.
 */
using UnityEngine;

public class StageGenerate : MonoBehaviour {
    public StageGenerate next;
    public int level;

    public void GenerateStage(bool firstStage) {
        Generate(firstStage);
    }

    protected virtual void Generate(bool firstStage) {
        
    }
}
