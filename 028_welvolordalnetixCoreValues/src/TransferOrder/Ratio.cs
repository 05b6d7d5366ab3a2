/*
 * Holds a count of pieces and a count of free pieces, and renders the pair as text.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class Ratio : BaseVO
    {
        public int Pieces { get; set; }
        public int FreePieces { get; set; }

        public Ratio() { }

        public Ratio(int pPieces, int pFreePieces)
        {
            Pieces = pPieces;
            FreePieces = pFreePieces;
        }

        public override string ToString()
        {
            // Text appears when either count is non-zero: Pieces 3 and FreePieces 1 give "3 : 1",
            // 0 and 2 give "0 : 2", and 0 and 0 give an empty string.
            if (Pieces != 0 || FreePieces != 0)
                return Pieces.ToString() + " : " + FreePieces.ToString();

            return "";
        }
    }
}
