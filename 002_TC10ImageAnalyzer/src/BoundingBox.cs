namespace TC10_Image_Analyzer.BoundingBox
{
    // DraggableBoxChart imports this namespace but uses nothing from it.
}
