/*
 * Handles the signature property page: a submitted selection becomes the selected sketch, and
 * Execute later scans that sketch's segments for text entries and reads the paths of the first
 * one.
 */
using DStVAssistant.AddinClasses;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using System;
using System.Linq;

namespace DStVAssistant.NumericalControl.Signatures.GUI
{
    public partial class SignaturePMPHandler : DStVAPmpHandlerBase
    {
        public SignaturePMPHandler(SignaturePMP signaturePmp) : base(signaturePmp)
        {
            this.signaturePmp = signaturePmp;
        }

        /// <summary>
        /// Collects the text segments of the selected sketch; nothing more is done if the sketch has no
        /// text.
        /// </summary>
        protected override void Execute()
        {
            var sketch = selectedSketch.GetSketchSegments();


            var sketchTexts = (from seg in selectedSketch.GetSketchSegments()
                where seg.GetSegmentType() == SegmentType.sketchTEXT
                select seg.ToSketchText()).ToList();

            if (sketchTexts.Count > 0)
                sketchTexts[0].ToSketchSegment().GetSketchPaths();
        }

        public override bool OnSubmitSelection(int id, object selection, int selType)
        {
            // Selections submitted under any other id return false and leave selectedSketch
            // unchanged.
            if (id == 100)
            {
                // The selection arrives as a feature and is narrowed to a Sketch; Execute reads
                // this field and so depends on an earlier submission.
                selectedSketch = SwConverter.Convert<Feature>(selection).GetAsSpecificFeature<Sketch>();
                return true;
            }
            return false;
        }
    }
}
