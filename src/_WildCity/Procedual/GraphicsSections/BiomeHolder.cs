/*
 * Biome asset supplying meshes, special sections and four pools of graphics sections. GetSections
 * fills a stretch of street: on first use it wraps each pool in a random bucket, then optionally
 * picks one curve section, then draws straight sections until the remaining length is used up,
 * shuffles them and appends the curve section last. IsCompatible gates the biome by level number.
 */
using System.Collections.Generic;
using System.Linq;
using MiveRix;
using ProceduralToolkit;
using UnityEngine;

namespace _WildCity.Procedual.GraphicsSections
{
    public class BiomeHolder : ScriptableObject
    {
        /// <summary>
        /// Folder that is appended to all biome lists to load sections dynamically
        /// </summary>
        [SerializeField] private string _folderName;

        /// <summary>
        /// Each bucket treats its pool's first entry as the shortest, so these pools are expected
        /// in ascending length order and must not be empty.
        /// </summary>
        [HideInInspector] [SerializeField] private List<GraphicsSection> _outerSections;

        [HideInInspector] [SerializeField] private List<GraphicsSection> _innerSections;

        [HideInInspector] [SerializeField] private List<GraphicsSection> _outerCurveSections;

        [HideInInspector] [SerializeField] private List<GraphicsSection> _innerCurveSections;

        [SerializeField] private Mesh _defaultGroundMesh;
        [SerializeField] private Mesh _streetMesh;
        [SerializeField] private VaryingLengthMesh _sidewalkMesh;

        [SerializeField] private int _defaultLevelWidth;

        [SerializeField] private int _minHorizontalSectionDistance;
        
        
        /// <summary>
        /// Section that is always spawned at level start
        /// </summary>
        [SerializeField]
        private GraphicsSectionBehaviour _startSection;

        [SerializeField]
        private GraphicsSectionBehaviour _levelendSection;
        
        [SerializeField]
        private GraphicsSectionBehaviour _curveGraphicsSection;
        
        [SerializeField]
        private GraphicsSectionBehaviour _transitionSection;

        [SerializeField]
        private BiomeType _biomeType;

        /// <summary>
        /// Lowest level number at which IsCompatible accepts this biome.
        /// </summary>
        [SerializeField] private int _appearFromLevel;

        #region randombuckets

        private GraphicsSectionBucket _outerSectionBucket;

        private GraphicsSectionBucket _innerSectionBucket;

        private GraphicsSectionBucket _outerCurveSectionBucket;

        private GraphicsSectionBucket _innerCurveSectionBucket;

        #endregion

        private bool _isInitialized;

        public Mesh DefaultGroundMesh
        {
            get { return _defaultGroundMesh; }
        }


        public VaryingLengthMesh SidewalkMesh
        {
            get { return _sidewalkMesh; }
        }

        public int DefaultLevelWidth
        {
            get { return _defaultLevelWidth; }
        }


        public GraphicsSectionBehaviour StartSection
        {
            get { return _startSection; }
        }

        public GraphicsSectionBehaviour LevelendSection
        {
            get { return _levelendSection; }
        }

        public GraphicsSectionBehaviour CurveGraphicsSection
        {
            get { return _curveGraphicsSection; }
        }

        public int MinHorizontalSectionDistance
        {
            get { return _minHorizontalSectionDistance; }
        }

        public GraphicsSectionBehaviour TransitionSection
        {
            get { return _transitionSection; }
        }

        public BiomeType BiomeType
        {
            get { return _biomeType; }
        }

        public Mesh StreetMesh
        {
            get { return _streetMesh; }
        }

        /// <summary>
        /// nextSpawnPosition starts as logicalPosition plus length; an inner curve adds its own
        /// width and the next curve's width, an outer curve only its own. The fill loop can
        /// overshoot: with 3 left and a shortest section of 5, the shortest is still added and
        /// length ends at -2.
        /// </summary>
        public List<GraphicsSection> GetSections(int length, int logicalPosition, Curve nextCurve, bool isInner,
            bool isCurve, out int nextSpawnPosition)
        {
            // Buckets are built on the first call rather than when the asset loads.
            if (_outerSectionBucket == null || _innerSectionBucket == null || _outerCurveSectionBucket == null ||
                _innerCurveSectionBucket == null)
            {
                Initialize();
            }

            var curveSection = (GraphicsSection) null;
            nextSpawnPosition = logicalPosition + length;
            if (isCurve)
            {
                if (isInner)
                {
                    bool foundFittingSection;
                    curveSection = GetSectionShorterThan(_innerCurveSectionBucket, length, out foundFittingSection);
                    // No inner curve section fits the length, so a generic ground-only curve of
                    // exactly that length is built instead.
                    if (!foundFittingSection)
                    {
                        curveSection = CreateEmptyCurveSection(length);
                    }
                    length -= curveSection.Length;
                    nextSpawnPosition +=
                        curveSection.Width + nextCurve.Width; //Add size of curve  + width of new inner curve
                }
                else
                {
                    // Outer curves have no fallback; a too-long shortest section is used as is and
                    // can leave length negative, which skips the fill loop.
                    curveSection = GetSectionShorterThan(_outerCurveSectionBucket, length);
                    length -= curveSection.Length;
                    nextSpawnPosition += curveSection.Width;
                }
            }

            var sections = new List<GraphicsSection>();
            while (length > 0)
            {
                var section = GetSectionShorterThan(isInner ? _innerSectionBucket : _outerSectionBucket, length);
                sections.Add(section);
                length -= section.Length;
            }

            // Shuffling before the append keeps the curve section as the last element.
            sections.Shuffle();
            if (curveSection != null)
            {
                sections.Add(curveSection);
            }

            return sections;
        }

        /// <summary>
        /// Builds a section whose only component is a ground component using this biome's default
        /// ground mesh, with length passed as both size arguments.
        /// </summary>
        private GraphicsSection CreateEmptyCurveSection(int length)
        {
            GraphicsSectionComponent groundComponent = new GraphicsSectionComponent();
            groundComponent.ManualSetup(_defaultGroundMesh, GraphicsSectionComponent.GraphicsComponentType.Ground);

            var section = new GraphicsSection("generic Curve", length, length, true, GraphicSectionType.Inner);
            section.SetComponents(new List<GraphicsSectionComponent>()
            {
                groundComponent
            });
            return section;
        }

        private void Initialize()
        {
            _outerSectionBucket = new GraphicsSectionBucket(_outerSections);
            _innerSectionBucket = new GraphicsSectionBucket(_innerSections);
            _outerCurveSectionBucket = new GraphicsSectionBucket(_outerCurveSections);
            _innerCurveSectionBucket = new GraphicsSectionBucket(_innerCurveSections);
            _isInitialized = true;
        }

        public bool IsCompatible(ProcedualLevelParameters parameters)
        {
            return parameters.LevelNumber >= _appearFromLevel;
        }

        private static GraphicsSection GetSectionShorterThan(GraphicsSectionBucket sectionBucket, int maxLength)
        {
            bool ignore;
            return GetSectionShorterThan(sectionBucket, maxLength, out ignore);
        }

        /// <summary>
        /// When even the shortest section is longer than maxLength, returns that shortest one and
        /// reports false; otherwise draws from the bucket until a section no longer than maxLength
        /// comes up.
        /// </summary>
        private static GraphicsSection GetSectionShorterThan(GraphicsSectionBucket sectionBucket, int maxLength, out bool foundFittingSection)
        {
            if (maxLength < sectionBucket.ShortestItemLength)
            {
                foundFittingSection = false;
                return sectionBucket.ShortestGraphicsSection;
            }

            foundFittingSection = true;

            GraphicsSection section;
            do
            {
                section = sectionBucket.Next;
            } while (section.Length > maxLength);

            return section;
        }

        /// <summary>
        /// Random bucket that also keeps its pool's first entry as the shortest section; First()
        /// throws on an empty pool.
        /// </summary>
        private class GraphicsSectionBucket : RandomBucket<GraphicsSection>
        {
            public readonly int ShortestItemLength;
            public readonly GraphicsSection ShortestGraphicsSection;

            public GraphicsSectionBucket(IList<GraphicsSection> possibleItems) : base(2, true, possibleItems)
            {
                ShortestGraphicsSection = possibleItems.First();
                ShortestItemLength = ShortestGraphicsSection.Length;
            }
        }
    }
}
