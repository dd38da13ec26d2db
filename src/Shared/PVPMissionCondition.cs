/*
 * Builds and evaluates PvP mission requirements written as text formulas. Generate strips spaces,
 * uppercases the formula, splits it on "&&", and turns each piece such as "RANK<=3" into a
 * PVPMissionCondition holding an operator, an operand type and a value string. Those conditions go
 * into a PVPMissionConditionGroup, whose Evaludate asks a PVPMissionContext about each one through
 * ExistsValue and succeeds only when every condition holds.
 */
using System;
using System.Collections.Generic;


namespace Shared
{
	public class PVPMissionCondition
	{
        private PVPMissionOperatorType  opCode;
        private PVPMissionOperandType   requisiteType;
        private string                  requisiteValue = string.Empty;
		
		public PVPMissionCondition(PVPMissionOperatorType _op, PVPMissionOperandType _type, string _value)
		{
            opCode = _op;
            requisiteType = _type;
            requisiteValue = _value;
		}

        /// <summary>
        /// Delegates entirely to the context, which chooses the comparison by operand type and
        /// ignores the operator for HOLE, MODE, DIST and SHOTBONUS.
        /// </summary>
        public bool Evaluate(PVPMissionContext _context)
        {
            return _context.ExistsValue(opCode, requisiteType, requisiteValue);
        }
	}

    public class PVPMissionConditionGroup
    {
        List<PVPMissionCondition> conditions = new List<PVPMissionCondition>();

        public PVPMissionConditionGroup()
        {
        }

        public void Add(PVPMissionCondition _cond)
        {
            conditions.Add(_cond);
        }

        /// <summary>
        /// Removes the first entry that is the same instance; if there is none, nothing changes.
        /// </summary>
        public void Remove(PVPMissionCondition _cond)
        {
            conditions.Remove(_cond);
        }

        /// <summary>
        /// Conditions are combined with AND: the first false result returns false and the remaining
        /// conditions are not checked.
        /// </summary>
        public bool Evaludate(PVPMissionContext _context)
        {
            // An empty group, such as one built directly without Add, evaluates to false rather
            // than true.
            if (conditions.Count == 0)
            {
                return false;
            }

            foreach (PVPMissionCondition cond in conditions)
            {
                if (!cond.Evaluate(_context))
                {
                    return false;
                }
            }

            return true;
        }
    }

    public class PVPMissionConditionFactory 
    {
        public PVPMissionConditionFactory()
        {
        }

        /// <summary>
        /// Produces the condition strings: uppercased, every space removed, then split on
        /// "&amp;&amp;" with empty pieces dropped. E.g. "rank &lt;= 3 &amp;&amp; mode=solo" becomes
        /// "RANK&lt;=3&amp;&amp;MODE=SOLO" and then ["RANK&lt;=3", "MODE=SOLO"].
        /// </summary>
        private static List<string> GetFormulaTokens(string s)
        {
            List<string> rt = new List<string>();
            // Uppercasing reaches the values too, so MODE, HOLE and SHOTBONUS values recorded in
            // the context must be uppercase to match, because those checks compare strings
            // exactly.
            s = s.ToUpper().Replace(" ", string.Empty);
            // When no "&&" appears past the first character, the whole string becomes the only
            // token.
            if (s.IndexOf("&&") > 0)
            {
                rt.AddRange(s.Split(new string[1] { "&&" }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                rt.Add(s);
            }
            return rt;
        }

        /// <summary>
        /// Any bad token throws before a group is returned, so callers never receive a partial
        /// group.
        /// </summary>
        public static PVPMissionConditionGroup Generate(string formula)
        {
            List<string> conds = GetFormulaTokens(formula);

            PVPMissionConditionGroup group = new PVPMissionConditionGroup();

            // Order matters: the two-character operators are tried before "=". Splitting "RANK>=3"
            // on "=" first would give ["RANK>", "3"] and fail the enum parse; tried in this order,
            // ">=" gives ["RANK", "3"].
            string[] opList = new string[3] { ">=", "<=", "=" };

            foreach (string cond in conds)
            {
                bool bfound = false;
                foreach (string op in opList)
                {
                    string[] components = cond.Split(new string[1] { op }, StringSplitOptions.RemoveEmptyEntries);

                    // A token lacking this operator splits into one piece, so the next operator is
                    // tried. Extra pieces are ignored: "RANK=1=2" keeps "1" as the value.
                    if (components.Length >= 2)
                    {
                        PVPMissionOperatorType operatorCode = PVPMissionOperatorType.NONE;
						if ( op == ">=")
						{		
		                    operatorCode = PVPMissionOperatorType.GREATEQ;
						}
						else if (op == "<=")
						{
                        	operatorCode = PVPMissionOperatorType.LESSSEQ;
						}
						else if (op == "=")
						{
                        	operatorCode = PVPMissionOperatorType.EQUAL;
						}
						else
						{
							continue;
						}

                        // Enum.Parse here is case-sensitive and throws ArgumentException for a
                        // left side that names no PVPMissionOperandType member; the uppercased
                        // tokens match the uppercase names MODE, HOLE, RANK, RESULT, SHOTBONUS and
                        // DIST.
                        PVPMissionCondition condition = new PVPMissionCondition(operatorCode, (PVPMissionOperandType)Enum.Parse(typeof(PVPMissionOperandType), components[0]), components[1]);
                        group.Add(condition);
                        
                        bfound = true;
                        break;
                    }
                }

                // Reached when no operator produced two non-empty sides, e.g. "RANK=" or "RANK3".
                if (!bfound)
                {
                    throw new ArgumentException("incorrect formular", cond);
                }
            }

            return group;
        }
    }
}
