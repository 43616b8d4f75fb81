/*
 * A plain holder of six public integer fields, with no behavior.
 */
using System;

namespace melsario
{
    public class Indir
    {
        public int Index, parcaSayi, boyutIndirilen, boyutParca, veriBas, veriSon;
    }
}
