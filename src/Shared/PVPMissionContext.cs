/*
 * Collects observed values per operand and answers whether a mission condition is met. SetValue
 * appends strings to one of six lists created in the constructor; ExistsValue, called from
 * PVPMissionCondition.Evaluate, picks a rule by operand type: DIST, RANK and RESULT judge only the
 * most recently added value, while HOLE, MODE and SHOTBONUS look for an exact match anywhere in
 * the list. Clear empties the lists but keeps their keys so the context can be reused.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class PVPMissionContext
    {
        /// <summary>
        /// One list per operand type; list order matters because the DIST, RANK and RESULT checks
        /// read only the last element.
        /// </summary>
        private Dictionary<PVPMissionOperandType, List<string>> contextValues = new Dictionary<PVPMissionOperandType, List<string>>();

        /// <summary>
        /// Registers exactly these six operand types; SetValue with any other type throws
        /// KeyNotFoundException, while ExistsValue returns false for it because no case matches.
        /// </summary>
        public PVPMissionContext()
        {
            contextValues.Add(PVPMissionOperandType.MODE, new List<string>());
            contextValues.Add(PVPMissionOperandType.HOLE, new List<string>());
            contextValues.Add(PVPMissionOperandType.RANK, new List<string>());
            contextValues.Add(PVPMissionOperandType.RESULT, new List<string>());
            contextValues.Add(PVPMissionOperandType.SHOTBONUS, new List<string>());
            contextValues.Add(PVPMissionOperandType.DIST, new List<string>());
        }

		/// <summary>
		/// Separate from contextValues: SetValue, ExistsValue and Clear neither read nor write
		/// these properties.
		/// </summary>
		public string MODE {get;set;}
		public string HOLE {get;set;}
		public string RANK {get;set;}
		public string RESULT {get;set;}
		public string SHOTBONUS {get;set;}
		public string DIST {get;set;}

        /// <summary>
        /// Appends rather than replaces, so duplicates are kept, and for DIST, RANK and RESULT the
        /// call order decides which value is compared.
        /// </summary>
        public void SetValue(PVPMissionOperandType _type, string _value)
        {
            List<string> listvalue = contextValues[_type];
            
            listvalue.Add(_value);
        }

        //#. opcode에 맞는 값이 존재하는지
        public bool ExistsValue(PVPMissionOperatorType _opCode, PVPMissionOperandType _type, string _value)
        {   
            // The operator is honoured only for RANK and RESULT; DIST always tests at-least, and
            // HOLE, MODE and SHOTBONUS always test membership. Every path that does not return
            // true ends at the final false.
            switch (_type)
            {
                case PVPMissionOperandType.DIST:
                    {
                        List<string> listvalue = contextValues[_type];
                        // An empty list means nothing was recorded, so the condition fails.
                        if (listvalue != null && listvalue.Count > 0)
                        {
                            float fquestDist = 0;
                            float fuserDist  = 0;                             
                            // Only the latest distance counts, and unparsable text on either side
                            // fails the condition. E.g. recorded "180" then "240" with requirement
                            // "200": 240 >= 200, so true even though 180 fell short.
                            if (!float.TryParse(listvalue[listvalue.Count -1] , out fuserDist)) return false;
                            if (!float.TryParse(_value, out fquestDist)) return false;

                            if (fuserDist >= fquestDist)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case PVPMissionOperandType.HOLE:
                    {
                        // Exact, case-sensitive match against any recorded hole; Find returns null
                        // when nothing matches.
                        string listvalue = contextValues[_type].Find(x => { return x == _value; });
                        if (!string.IsNullOrEmpty(listvalue))
                        {
                            return true;
                        }
                    }
                    break;
                case PVPMissionOperandType.MODE:
                    {
                        // Same membership test as HOLE, applied to recorded modes.
                        string listvalue = contextValues[_type].Find(x =>{  return x == _value;});
                        if( !string.IsNullOrEmpty(listvalue))
                        {
                            return true;
                        }
                    }
                    break;
                case PVPMissionOperandType.RANK:
                    {
                        List<string> listvalue = contextValues[_type];
                        if (listvalue != null && listvalue.Count > 0)
                        {
                            float fuserRank = 0;
                            float fquestRank = 0;

                            // Both strings must parse as float and then as int, so "2.5" passes
                            // the float check but fails the int one, making the condition false.
                            if (!float.TryParse(listvalue[listvalue.Count - 1], out fuserRank)) return false;
                            if (!float.TryParse(_value, out fquestRank)) return false;

                            Int32 iuserRank = 0;
                            Int32 iquestRank = -1;

                            if (!int.TryParse(listvalue[listvalue.Count - 1], out iuserRank)) return false;
                            if (!int.TryParse(_value, out iquestRank)) return false;

                            // Both ranks must be positive, so a rank of 0 or below never satisfies
                            // any operator. E.g. last rank "2", required "3": LESSSEQ gives 2 <=
                            // 3, true; GREATEQ gives false; NONE matches no branch and ends as
                            // false.
                            if (_opCode == PVPMissionOperatorType.EQUAL)
                            {
                                return  iuserRank > 0 && iquestRank > 0 && (iuserRank == iquestRank );
                            }
                            else if (_opCode == PVPMissionOperatorType.GREATEQ)
                            {
                                return iuserRank>0 && iquestRank > 0 && (iuserRank >= iquestRank);
                            }
                            else if (_opCode == PVPMissionOperatorType.LESSSEQ)
                            {
                                return iuserRank > 0 && iquestRank > 0 && (iuserRank <= iquestRank);
                            }
                        }
                    }
                    break;
                case PVPMissionOperandType.RESULT:
                    {
                        List<string> listvalue = contextValues[_type];
                        if (listvalue != null && listvalue.Count > 0)
                        {
                            eHoleResultType res = eHoleResultType.FAIL;
                            eHoleResultType cmp = eHoleResultType.FAIL;
							
							try
							{
	                            // Parsing ignores case, which lets an uppercased formula value
	                            // like "EAGLE" match the member eagle; an unknown name on either
	                            // side makes Enum.Parse throw, and the catch turns that into
	                            // false.
	                            res = (eHoleResultType)Enum.Parse(typeof(eHoleResultType), listvalue[listvalue.Count - 1], true);
	                            cmp = (eHoleResultType)Enum.Parse(typeof(eHoleResultType), _value, true);
							}
							catch(Exception)
							{
								return false;
							}

                            switch (_opCode)
                            {
                                // Both results must have an underlying value at or below eagle
                                // before they are compared, so results above eagle never satisfy
                                // any operator; the comparison uses those same underlying values.
                                case PVPMissionOperatorType.EQUAL: return (res <= eHoleResultType.eagle && cmp <= eHoleResultType.eagle && (res == cmp));
                                case PVPMissionOperatorType.GREATEQ: return (res <= eHoleResultType.eagle && cmp <= eHoleResultType.eagle && (res >= cmp));
                                case PVPMissionOperatorType.LESSSEQ: return (res <= eHoleResultType.eagle && cmp <= eHoleResultType.eagle && (res <= cmp));
                            }
                        }
                    }
                    break;
                case PVPMissionOperandType.SHOTBONUS:
                    {
                        List<string> listvalue = contextValues[_type];
                        if (listvalue != null && listvalue.Count > 0)
                        {
                            // True if any recorded bonus equals the required string exactly.
                            return (listvalue.FindIndex(x => { return x == _value; } ) >= 0);
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Empties every list but keeps all six keys, so SetValue keeps working afterward; the
        /// string properties are left untouched.
        /// </summary>
        public void Clear()
        {
            contextValues[PVPMissionOperandType.MODE].Clear();
            contextValues[PVPMissionOperandType.HOLE].Clear();
            contextValues[PVPMissionOperandType.RANK].Clear();
            contextValues[PVPMissionOperandType.RESULT].Clear();
            contextValues[PVPMissionOperandType.SHOTBONUS].Clear();
            contextValues[PVPMissionOperandType.DIST].Clear();
        }
    }
}
