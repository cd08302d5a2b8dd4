/*
 * Defines the interest profiles a player can be matched with and picks one at random. Each
 * subclass passes a name, an image file name and a colour tint to the base constructor, which
 * builds the resource path and asks the overridable GenerateBio for the bio text. InterestFactory
 * returns one of the three subclasses with equal odds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;

namespace Interests {
    /*
    * Class with the base constructors to create an interest
    */
    public class Interest
    {
        /// <summary>
        /// interestDetails must hold at least two entries: index 0 is the display name and index 1
        /// the image file name under Images/Interests, which InterestManager loads as a sprite.
        /// </summary>
        public Interest(string[] interestDetails, Color color)
        {
            Name = interestDetails[0];
            ImagePath = "Images/Interests/" + interestDetails[1];
            // Name must already be set here because GenerateBio is a virtual call made from the
            // constructor, so a subclass override runs before its own constructor body and reads
            // Name to start the bio.
            Bio = GenerateBio();
            InterestColor = color;
        }

        public string Name { get; set; }
        public string ImagePath { get; set; }
        public string Bio { get; set; }

        public Color InterestColor { get; set; }

        /// <summary>
        /// The base bio is just the name followed by a blank line; the subclasses build the same
        /// prefix and append their own text after it.
        /// </summary>
        protected virtual string GenerateBio()
        {
            return Name + "\n\n";
        }
    }

    /*
     * Inherited from Interest
     * Represents the 1st Interest
     */
    public class Interest1 : Interest
    {
        /// <summary>
        /// All three interests share the alpha 0.784, so only the RGB tint differs between them.
        /// </summary>
        public Interest1() : base(new string[] { "Sam-sung-antha", "Interest1" }, new Color(.450f, .650f, .450f, .784f))
        {
        }

        protected override string GenerateBio()
        {
            string generatedBio = Name + "\n\n";
            string i1PartialBio = "01010111 01101000 01100101 01101110 00100000 01001001 00100111 01101101 00100000 01101110 01101111 01110100 00100000 01110111 01101111 01110010 01101011 01101001 01101110 01100111 00100000 01100001 01110100 00100000 01110100 01101000 01100101 00100000 01010010 01101111 01100010 01101111 01110100 00100000 01000100 01100101 01100001 01110100 " +
                "01101000 00100000 01100011 01100001 01101101 01110000 01110011 00100000 01001001 00100000 01100101 01101110 01101010 01101111 01111001 00100000 01110010 01100101 01100011 01101000 01100001 01110010 01100111 01101001 01101110 01100111 00100000 01100001 01110100 00100000 01000010 01100001 01110100 01110100 01100101 01110010 01111001 " +
                "00100000 01010000 01100001 01110010 01101011";

            return generatedBio + i1PartialBio;
        }
    }

    /*
     * Inherited from Interest
     * Represents the 2nd Interest
     */
    public class Interest2 : Interest
    {
        public Interest2() : base(new string[] { "Asusie", "Interest2" }, new Color(0.796f, 0.302f, 0.302f,0.784f))
        {
        }

        protected override string GenerateBio()
        {
            string generatedBio = Name + "\n\n";
            string i2PartialBio = "01010010 01100101 01100011 01100101 01101110 01110100 01101100 01111001 00100000 01110101 01110000 01100111 01110010 01100001 01100100 01100101 01100100 00100000 01101101 01111001 00100000 01110000 01110010 01101111 01100011 01100101 01110011 01110011 01101111 01110010 00101100 00100000 " +
                "01110100 01101000 01101001 01101110 01101011 00100000 01111001 01101111 01110101 00100000 01100011 01100001 01101110 00100000 01101011 01100101 01100101 01110000 00100000 01110101 01110000 00111111";

            return generatedBio + i2PartialBio;
        }
    }

    /*
     * Inherited from Interest
     * Represents the 3rd Interest
    */
    public class Interest3 : Interest
    {
        public Interest3() : base(new string[] { "Delliliah", "Interest3" }, new Color(0.557f, 0.557f, 0.714f, 0.784f))
        {
        }

        protected override string GenerateBio()
        {
            string generatedBio = Name + "\n\n";
            string i3PartialBio = "01001001 00100111 01101101 00100000 01110011 01101111 01110010 01110010 01111001 00100000 01000100 01100001 01110110 01100101 00101100 00100000 01001001 00100000 01100011 " +
            "01100001 01101110 00100111 01110100 00100000 01100100 01101111 00100000 01110100 01101000 01100001 01110100 00101110";

            return generatedBio + i3PartialBio;
        }
    }

    /*
     * This class generates a random interest
     */
    public class InterestFactory
    {
        public InterestFactory()
        {
        }

        public Interest getRandomInterest()
        {
            Interest result;
            // The int overload of Random.Range excludes its upper bound, so rand is 1, 2 or 3 and
            // each interest has a one in three chance; the default branch is not reached.
            int rand = Random.Range(1,4);

            switch (rand)
            {
                case 1: result = new Interest1(); break;
                case 2: result = new Interest2(); break;
                case 3: result = new Interest3(); break;
                default: result = new Interest1();
                    break;  
            }
            return result;
        }
    }
}
