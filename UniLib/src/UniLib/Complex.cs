/*
 * Complex numbers stored as two doubles, with arithmetic, equality and polar construction. Every
 * operator returns a new instance and leaves its operands unchanged. The implicit conversion from
 * double is what lets division compare against 0 and scale by a real factor.
 */
using UnityEngine;

namespace UniLib
{
    public class Complex
    {

        private double _r;

        public double R
        {
            get
            {
                return _r;
            }
            set
            {
                _r = value;
            }
        }



        private double _i;

        public double I
        {
            get
            {
                return _i;
            }
            set
            {
                _i = value;
            }
        }


        public Complex()
        {

        }

        public Complex(double real, double imaginary)
        {
            _r = real;
            _i = imaginary;
        }

        public static Complex operator +(Complex c1, Complex c2)
        {
            var resReal = c1.R + c2.R;
            var resImagin = c1.I + c2.I;
            return new Complex(resReal, resImagin);
        }

        public static Complex operator -(Complex c1, Complex c2)
        {
            var resReal = c1.R - c2.R;
            var resImagin = c1.I - c2.I;
            return new Complex(resReal, resImagin);
        }

        /// <summary>
        /// Expands (a+bi)(c+di) into (ac−bd) + (ad+cb)i.
        /// </summary>
        public static Complex operator *(Complex c1, Complex c2)
        {
            var resReal = c1.R * c2.R - c1.I * c2.I;
            var resImagin = c1.R * c2.I + c2.R * c1.I;
            return new Complex(resReal, resImagin);
        }

        public static Complex operator /(Complex c1, Complex c2)
        {
            // Multiplying both operands by the conjugate of c2 turns c2 into the real number
            // |c2|², so the quotient is c1 scaled by 1/|c2|². Example: (1+2i)/(1+i) gives c1 = 3+i
            // and c2 = 2, so the result is 1.5+0.5i.
            Complex z = new Complex(c2.R, -c2.I);
            c1 *= z; c2 *= z;
            // The literal 0 becomes 0+0i through the implicit conversion.
            if (c2 == 0) throw new System.DivideByZeroException();
            return c1 * (1 / c2.R);
        }

        public static bool operator ==(Complex c1, Complex c2)
        {
            return (c1.R == c2.R) && (c1.I == c2.I);
        }

        public static bool operator !=(Complex c1, Complex c2)
        {
            return (c1.R != c2.R) || (c1.I != c2.I);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            Complex c = obj as Complex;
            // The cast to object makes this a reference check rather than a call to the overloaded
            // ==.
            if ((object)c == null)
                return false;
            return (R == c.R) && (I == c.I);
        }

        public static Complex FromPolar(double _mod, double _arg)
        {
            // The angle is cast to float for Mathf, so the sine and cosine are computed in single
            // precision.
            var re = _mod * Mathf.Cos((float)_arg);
            var im = _mod * Mathf.Sin((float)_arg);
            return new Complex(re, im);
        }

        public override int GetHashCode()
        {
            // Values that are equal by component produce equal hashes, which keeps this consistent
            // with Equals.
            return R.GetHashCode() ^ I.GetHashCode();
        }




        public static implicit operator Complex(double n)
        {
            return new Complex(n, 0);
        }
    }
}
