/*
 * Wraps a CompileResults value so it can be shown with a readable label; DisplayName and ToString
 * give the same text.
 */
namespace PriviNor.CellCount
{
    public class CompileResultsExt
    {
        /// <summary>
        /// Starts as matchedLive, so the parameterless constructor yields that value until
        /// CompileResults is set.
        /// </summary>
        private CompileResults _compileResult = CompileResults.matchedLive;
        public CompileResults CompileResults
        {
            get { return _compileResult; }
            set { _compileResult = value; }
        }
        public string DisplayName
        {
            get { return this.ToString(); }
        }
        public CompileResultsExt(CompileResults result)
        {
            _compileResult = result;
        }

        public CompileResultsExt() 
        { 
        }

        /// <summary>
        /// Each value maps to a fixed label. The two misinterpreted values are labelled Opposited
        /// plus their last status word, so misinterpretedDeadLive reads Opposited Live and
        /// misinterpretedLiveDead reads Opposited Dead. A value with no case returns an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            string val = "";
            switch (_compileResult)
            {
                case CompileResults.matchedLive:
                    val = "Matched Live";
                    break;
                case CompileResults.matchedDead:
                    val = "Matched Dead";
                    break;
                case CompileResults.extraLive:
                    val = "Extra Live";
                    break;
                case CompileResults.extraDead:
                    val = "Extra Dead";
                    break;
                case CompileResults.misinterpretedDeadLive:
                    val = "Opposited Live";
                    break;
                case CompileResults.misinterpretedLiveDead:
                    val = "Opposited Dead";
                    break;
                case CompileResults.missedLive:
                    val = "Missed Live";
                    break;
                case CompileResults.missedDead:
                    val = "Missed Dead";
                    break;
                case CompileResults.mismatched:
                    val = "Mismatched";
                    break;
                case CompileResults.uncertain:
                    val = "Uncertain";
                    break;
            }
            return val;
        }
    }
}
