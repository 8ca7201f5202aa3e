/*
 * Finds the factor that turns a value in one unit into another by searching the chains that can be
 * built from a type's direct conversions and their reciprocals. GetConversionFactor checks a cache
 * kept per T. On a miss it builds a tree rooted at the source unit with BuildConversionTree and
 * walks it breadth first, so the shortest chain that reaches the target wins and its factor is
 * cached. Each tree node's Conversion carries the product of the factors along its path from the
 * root.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ALBELOR.Units
{
    internal static class ConversionHelper<T> where T : struct
    {
        /// <summary>
        /// One cache exists per T and is shared by every caller, so it is a ConcurrentDictionary.
        /// </summary>
        private static readonly ConcurrentDictionary<(T From, T To), decimal> s_conversionCache
            = new ConcurrentDictionary<(T From, T To), decimal>();

        public static decimal GetConversionFactor(T from, T to, Conversion[] knownConversions)
        {
            if (s_conversionCache.TryGetValue((from, to), out var factor))
                return factor;
            // The tree is rebuilt from the known conversions on every cache miss.
            var rootNode = BuildConversionTree(from, knownConversions);
            var testQueue = new Queue<TreeNode?>();
            testQueue.Enqueue(rootNode);
            while (testQueue.TryDequeue(out var node))
            {
                if (node is null) continue;

                // The root is an identity conversion from the source to itself, so a request with
                // from equal to to matches at once with factor 1.
                if (node.Conversion.To.Equals(to))
                {
                    factor = node.Conversion.Factor;
                    // Only the requested from/to pair is cached, not its reverse; a thread that found
                    // the same pair at once has stored the same factor.
                    s_conversionCache.TryAdd((from, to), factor);
                    return factor;
                }
                foreach (var nodeChild in node.Children)
                {
                    testQueue.Enqueue(nodeChild);
                }
            }
            // Reached when no chain of up to knownConversions.Length steps leads to the target,
            // for example for a unit absent from every known conversion.
            throw new Exception("no conversion found");
        }

        private static TreeNode BuildConversionTree(T rootUnit, Conversion[] knownConversions)
        {
            var conversionsWithReversed = knownConversions.SelectMany(AddReversedConversion).ToArray();
            // A limit of Length + 1 admits the root plus chains of up to Length steps; with
            // Height's two entries, Meter to Inch goes through FootInch for 3.28084 × 12 =
            // 39.37008.
            var root = BuildChildNodes(null, new(rootUnit, rootUnit, 1, 0), knownConversions.Length + 1);
            return root!;

            TreeNode? BuildChildNodes(Conversion? parentConversion, Conversion nodeConversion, int recursionLimit)
            {
                if (recursionLimit == 0) return null;
                // A child composes its parent's conversion with the next step: the source stays
                // the parent's From, the target is the step's To, the factors multiply and the
                // path lengths add.
                var currentNode =
                    new TreeNode(
                        parentConversion is null ? nodeConversion : new(
                            parentConversion.From,
                            nodeConversion.To,
                            parentConversion.Factor * nodeConversion.Factor,
                            parentConversion.PathLength + nodeConversion.PathLength));
                // Every step leaving the current unit is followed, including the reverse of the
                // step just taken, so paths can revisit units until the depth limit ends them.
                foreach (var kc in conversionsWithReversed.Where(kc => kc.From.Equals(nodeConversion.To)))
                {
                    var child = BuildChildNodes(currentNode.Conversion, kc, recursionLimit - 1);
                    if (child is not null)
                        currentNode.Children.Add(child);
                }
                return currentNode;
            }
        }

        private static IEnumerable<Conversion> AddReversedConversion(Conversion conversion)
        {
            yield return conversion;
            // The reverse factor is 1 / Factor, rounded to decimal precision; for example, 1 /
            // 3.28084 is about 0.3048 meters per foot.
            yield return new Conversion(
                conversion.To,
                conversion.From,
                1 / conversion.Factor,
                conversion.PathLength);
        }

        private record TreeNode(Conversion Conversion, List<TreeNode?> Children)
        {
            public TreeNode(Conversion conversion) : this(conversion, new List<TreeNode?>())
            { }
        }
        public record Conversion(T From, T To, decimal Factor, int PathLength = 1);
    }
}
