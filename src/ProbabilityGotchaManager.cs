/*
 * Picks a costume id at random, weighted by each costume's probability from the costume data
 * table. ResetProbability rebuilds a ProbabilityGenerator from the table and halves the weight of
 * owned grade 2 and 3 costumes. The public GetElementByProbability resets first, so each draw
 * reflects current ownership. The generator turns each weight into a consecutive block of integers
 * and draws one integer across all the blocks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProbabilityGotchaManager : MonoBehaviour
{
    public class ProbabilityGenerator
    {
        /// <summary>
        /// Sum of all block sizes added since the last Clear, and also the exclusive upper bound of
        /// a draw.
        /// </summary>
        int totalRange;
        List<KeyValuePair<int, IEnumerable<int>>> _probabilityWeightDic = new List<KeyValuePair<int, IEnumerable<int>>>();
        public ProbabilityGenerator()
        {

        }

        public void Clear()
        {
            _probabilityWeightDic.Clear();
            totalRange = 0;
        }

        /// <summary>
        /// Weight 0.3 then 0.7 gives sizes 30 and 70 (Convert.ToInt32 rounds to nearest), so the
        /// blocks are 0..29 and 30..99 and totalRange is 100. A weight that rounds to 0 gets an
        /// empty block and is never drawn.
        /// </summary>
        public void AddWeight(int id, float probability)
        {
            int minRange = 0;
            int maxRange = System.Convert.ToInt32(probability * 100f);
            totalRange += maxRange;

            if (_probabilityWeightDic.Count > 0)
            {
                minRange = totalRange - maxRange;
            }

            IEnumerable<int> sequence = Enumerable.Range(minRange, maxRange);
            KeyValuePair<int, IEnumerable<int>> _idAndRange = new KeyValuePair<int, IEnumerable<int>>(id, sequence);

            _probabilityWeightDic.Add(_idAndRange);
        }

        public int GetElementByProbability()
        {
            // Integer Random.Range excludes its max. If nothing was added, totalRange is 0 and the
            // draw is 0, so no block contains it and -1 is returned.
            int val = UnityEngine.Random.Range(0, totalRange);
            int ret = -1;
            foreach (var pair in _probabilityWeightDic)
            {
                if (pair.Value.Contains(val))
                {
                    ret = pair.Key;
                }
            }

            return ret;
        }
    }

    ProbabilityGenerator _probabilityGenerator = new ProbabilityGenerator();

    void Start()
    {
        ResetProbability();
    }
    public void ResetProbability()
    {
        _probabilityGenerator.Clear();

        int[] _ownedCostumeIds = DataIOUtil.GetOwnedCostumeIds();

        for (int i = 0; i < GLManager.costumeDataTableList.Count; i++)
        {
            string[] _condition = GLManager.costumeDataTableList[i]["Cos_Condition"].ToString().Split(',');
            if (!_condition.Contains("1"))
                continue;
            if (GLManager.costumeDataTableList[i]["Cos_Order"].ToString() == "-1")
                continue;
            int _id = int.Parse(GLManager.costumeDataTableList[i]["Cos_Id"].ToString());
            float _prob = float.Parse(GLManager.costumeDataTableList[i]["Cos_Probability"].ToString());
            int _grade = int.Parse(GLManager.costumeDataTableList[i]["Cos_Grade"].ToString());

            if (_ownedCostumeIds.Contains(_id))
            {
                float _haveItemCorrectionValue = 1.0f;
                switch (_grade)
                {
                    case 1:
                        _haveItemCorrectionValue = 1.0f;
                        break;
                    case 2:
                    case 3:
                        _haveItemCorrectionValue = 0.5f;
                        break;
                }
                _prob *= _haveItemCorrectionValue;
            }

            _probabilityGenerator.AddWeight(_id, _prob);
        }

    }
    public int GetElementByProbability()
    {
        ResetProbability();
        return _probabilityGenerator.GetElementByProbability();
    }
}
