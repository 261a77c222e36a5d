/*
 * Draws brush strokes onto a Texture2D on the CPU. Each line method reads the pixel block around
 * the segment from `from` to `to`, padded by the radius. It measures each pixel's distance to the
 * point Mathfx.NearestPointStrict returns for it, recolours the pixels within reach, and writes
 * the block back with SetPixels. The methods share the static Painter.all grid, indexed by texture
 * pixel coordinates, as a per-pixel mark: 100 is written by PaintLineColor2, PaintLineTran and
 * PaintLineDouble's core, and it makes PaintLineSingle, PaintLineTran, PaintLineDouble's outer
 * ring and PaintLineColor skip the pixel. PaintPic alpha-blends a whole stamp image instead, and
 * none of the methods calls Apply, so changes reach the GPU only when the caller does.
 */
using UnityEngine;

public class Drawing {

    //绘制直线-颜色-单色无混合(右边)
    public static Texture PaintLineSingle(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
    {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        // The work rectangle is the segment's bounding box grown by rad + 10 on every side and
        // clamped to the texture. For rad 5, from (20,30) and to (40,30) on a 100x100 texture,
        // this gives sk 5, sj 15, ek 55 and ej 45, a 50x30 block.
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        var sqrRad = rad * rad;
        // Pixels are painted while their squared distance is below (rad+1)², so the stroke reaches
        // just under one pixel past rad; rad 5 paints distances below 6.
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        // cols is row-major over the block, so block pixel (x, y) is cols[y * width + x] and
        // texture pixel (x + sk, y + sj); Painter.all is indexed with the latter, so it must be at
        // least as large as tex.
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                // Unlike the other line brushes, this one measures from the pixel's corner rather
                // than its centre, which the others reach by adding 0.5.
                var pixel = cv;

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;
                if (sqrMag < mSqrRad)//点 pixel 在线上 
                {
                   
                    // Pixels marked 100 keep their colour; this brush only reads the mark and
                    // never writes it, so repeated strokes repaint the same pixels.
                    if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 100)//该点未设置颜色过
                    {
                        cols[y * width + x] = color;    //设置颜色

                        
                    }
                }
            }
        }
        // The whole block is written back, and untouched pixels keep the values GetPixels read.
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }

    /// <summary>
    /// Speckled single-colour stroke that ignores Painter.all: each pixel within reach is painted
    /// at random, more often near the centre.
    /// </summary>
    public static Texture PaintLineSingle2(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex) {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;
                if (sqrMag < mSqrRad)
                {
                    var rd = 0;
                    // The split is on squared distance: with rad 5, mSqrRad/2 is 18, so pixels
                    // closer than about 4.24 use the inner chance and those from 4.24 to 6 use the
                    // outer one.
                    if (sqrMag > mSqrRad/2){
                        rd = 20;
                    }
                    else {
                        rd = 60;
                    }
                    // Unity's integer Random.Range(1, 100) returns 1 to 99, and the pixel is
                    // skipped when the draw is at least rd. It is therefore painted for draws
                    // 1..59 (59 of 99) in the inner area and 1..19 (19 of 99) in the outer ring.
                    if (Random.Range(1, 100) >= rd)
                    {
                        continue;
                    }
                    cols[y * width + x] = color;
                }
            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }
    //绘制直线-颜色-单色重叠透明(右边)
    public static Texture PaintLineTran(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex) {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;
                if (sqrMag < mSqrRad)
                {
                    // The mark is set before blending, so while it stays 100 a pixel is tinted at
                    // most once, both within this stroke and in later ones, and overlapping
                    // segments do not blend twice.
                    if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 100)//该点未设置颜色过
                    {
                        Painter.all[x + (int)offset.x, y + (int)offset.y] = 100;

                        // Over-blend using the brush alpha on RGB only; the texture's own alpha is
                        // left as it was. Example: col.r 1, col.a 0.5 and existing r 0.2 give 0.5
                        // + 0.5 × 0.2 = 0.6.
                        cols[y * width + x].r = col.a * col.r + (1 - col.a) * cols[y * width + x].r;
                        cols[y * width + x].g = col.a * col.g + (1 - col.a) * cols[y * width + x].g;
                        cols[y * width + x].b = col.a * col.b + (1 - col.a) * cols[y * width + x].b;
                    }
                }

            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }
    //绘制直线--颜色-双色-外面(右边)
    public static Texture PaintLineDouble(Vector2 from, Vector2 to, float rad, Color col1, Color col2, float hardness, Texture2D tex) {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;

                // Core test: sqrMag ≤ (rad+1)²/4 means distance ≤ (rad+1)/2. With rad 5 the core
                // is distance ≤ 3, and it gets col1 unconditionally, plus mark 100.
                if (sqrMag <= mSqrRad / 4)
                {
                    cols[y * width + x] = col1;
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 100;
                    continue;
                }

                // The outer ring (3 to 6 for rad 5) gets col2 only where there is no mark 100, so
                // a core painted by this or an earlier stroke is never covered by the ring colour.
                if (sqrMag > mSqrRad / 4 && sqrMag < mSqrRad)
                {
                    if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 100) {//该点未设置过颜色

                        cols[y * width + x] = col2;
                    }
                }

            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }
    //绘制直线-颜色-高光
    public static Texture PaintLineLight(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
    {
        float rad2 = rad * 2.0F;
        // Here the rectangle grows by rad only, matching the outermost band, which ends at rad.
        float range = rad;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        float rad_ = 0.4f;

        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.00F) * (rad + 1.00F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                // Unlike most brushes, this compares the true distance (magnitude), not its
                // square, against fractions of rad.
                var sqrMag = Mathf.Abs(distVector.magnitude);
                // Seven concentric bands in steps of 0.15·rad: the core is white with mark 1, then
                // col at full alpha (mark 2), then col with alpha 0.7, 0.5, 0.3, 0.2 and 0.1
                // (marks 3–7). For rad 20 the band edges fall at 3, 6, 9, 12, 15, 18 and 20.
                if (sqrMag <= rad * 1.5f / 10)
                {//最中间
                    cols[y * width + x] = Color.white;
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 1;
                    continue;

                }else if(sqrMag > rad*1.5f/10  && sqrMag <= rad*3 / 10 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 1){
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 2;
                    cols[y * width + x] = col;

                }
                 else if (sqrMag > rad * 3 / 10 && sqrMag <= rad * 4.5f / 10 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 1 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 2 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 3)
                {
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 3;
                    cols[y * width + x] = col;
                    // The band's alpha replaces the stored alpha outright instead of being blended
                    // with the existing colour.
                    cols[y * width + x].a = 0.7f;
                }
                else if (sqrMag > rad * 4.5f / 10 && sqrMag <= rad * 6 / 10 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 1 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 2 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 3 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 4)
                {
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 4;
                    cols[y * width + x] = col;
                    cols[y * width + x].a = 0.5f;
                }
                else if (sqrMag > rad * 6 / 10 && sqrMag <= rad * 7.5f / 10 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 1 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 2 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 3 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 4 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 5)
                {
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 5;
                    cols[y * width + x] = col;
                    cols[y * width + x].a = 0.3f;
                }
                else if (sqrMag > rad * 7.5f / 10 && sqrMag <= rad * 9f / 10 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 1 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 2 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 3 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 4 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 5 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 6)
                {
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 6;
                    cols[y * width + x] = col;
                    cols[y * width + x].a = 0.2f;
                }
                else if (sqrMag > rad * 9f / 10 && sqrMag <= rad && Painter.all[x + (int)offset.x, y + (int)offset.y] != 1 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 2 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 3 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 4 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 5 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 6 && Painter.all[x + (int)offset.x, y + (int)offset.y] != 7)
                {
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 7;
                    cols[y * width + x] = col;
                    cols[y * width + x].a = 0.1f;
                }
            }
        }
         tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }
    //绘制直线--颜色-橡皮擦
    public static Texture PaintLineEaser(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
    {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;
                // Erasing only zeroes alpha within distance rad+1; RGB, col and Painter.all are
                // left untouched, so the pixel turns transparent but keeps its colour data.
                if (sqrMag < mSqrRad)
                {
                    cols[y * width + x].a = 0;
                }
            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }

    //绘制直线-颜色-柔化
    public static Texture PaintLineLerp(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex) {
        float rad2 = rad * 2.0F;
        float range = rad;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        float rad_ = 0.3f;

        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.00F) * (rad + 1.00F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = Mathf.Abs(distVector.magnitude);
                // Soft brush: within distance rad the colour becomes Color.Lerp(col, existing,
                // d/rad), so the centre gets col and the edge fades to the existing colour. With
                // rad 10 and d 4 the result is 60% col and 40% existing.
                if (sqrMag < rad)
                {
                    // Pixels for which NearestPointStrict returns exactly `from` are left alone;
                    // both remaining branches do the same thing.
                    if (!point.Equals(from))
                    {
                        if (point.Equals(to))
                        {
                            // Mark 3 means the pixel has already been softened. It is blended once
                            // and then skipped while the mark stays, so overlapping segments do
                            // not stack their fades; PaintLineLight's third band also writes the
                            // value 3.
                            if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 3)
                            {
                                Painter.all[x + (int)offset.x, y + (int)offset.y] = 3;
                                cols[y * width + x] = Color.Lerp(col, cols[y * width + x], sqrMag / rad);
                            }
                        }
                        else
                        {
                            if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 3)
                            {
                                Painter.all[x + (int)offset.x, y + (int)offset.y] = 3;
                                cols[y * width + x] = Color.Lerp(col, cols[y * width + x], sqrMag / rad);
                            }
                        }
                    }
                }
            }
        }

        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }
    //绘制直线-颜色-柔化边缘
    public static Texture PaintLineLerpEnd(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
    {
        float rad2 = rad * 2.0F;
        float range = rad;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        float rad_ = 0.3f;

        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.00F) * (rad + 1.00F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = Mathf.Abs(distVector.magnitude);
                if (sqrMag < rad)
                {
                    if (!point.Equals(from))
                    {
                        if (point.Equals(to))
                        {
                            if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 3)
                            {
                                Painter.all[x + (int)offset.x, y + (int)offset.y] = 3;
                                cols[y * width + x] = Color.Lerp(col, cols[y * width + x], sqrMag / rad);
                            }
                        }
                        else
                        {
                            if (Painter.all[x + (int)offset.x, y + (int)offset.y] != 3)
                            {
                                Painter.all[x + (int)offset.x, y + (int)offset.y] = 3;
                                cols[y * width + x] = Color.Lerp(col, cols[y * width + x], sqrMag / rad);
                            }
                        }
                    }
                    else {
                        cols[y * width + x] = Color.Lerp(col, cols[y * width + x], sqrMag / rad);
                    }

                     
                }
            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }

    //绘制直线--颜色--右边
    public static Texture PaintLineColor(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
    {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;
                // Solid colour within distance rad+1, except on pixels marked 100, which this
                // brush reads but never writes, so pixels painted by PaintLineColor2 stay on top.
                if (sqrMag < mSqrRad && Painter.all[x + (int)offset.x, y + (int)offset.y] != 100)
                {
                    cols[y * width + x] = col;
                }
            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }

    //绘制直线--颜色--左边--(背景)
    public static Texture PaintLineColor2(Vector2 from, Vector2 to, float rad, Color col, float hardness, Texture2D tex)
    {
        float rad2 = rad * 2.0F;
        float range = rad + 10;
        int sj = (int)Mathf.Clamp(Mathf.Min(from.y, to.y) - range, 0, tex.height);
        int sk = (int)Mathf.Clamp(Mathf.Min(from.x, to.x) - range, 0, tex.width);
        int ej = (int)Mathf.Clamp(Mathf.Max(from.y, to.y) + range, 0, tex.height);
        int ek = (int)Mathf.Clamp(Mathf.Max(from.x, to.x) + range, 0, tex.width);
        int width = ek - sk;
        int height = ej - sj;
        Color color = col;
        var sqrRad = rad * rad;
        var mSqrRad = (rad + 1.0F) * (rad + 1.0F);
        var cols = tex.GetPixels(sk, sj, width, height);
        var offset = new Vector2(sk, sj);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                var cv = new Vector2(x, y) + offset;
                var pixel = cv + new Vector2(.5f, .5f);

                var point = Mathfx.NearestPointStrict(from, to, pixel);
                var distVector = pixel - point;
                var sqrMag = distVector.sqrMagnitude;

                // Pixels for which the returned point is exactly `to` are skipped before the
                // distance test.
                if (point.Equals(to))
                {
                    continue;
                }


                if (sqrMag < mSqrRad)
                {
                    // Mark 100 protects these pixels in later strokes from PaintLineColor,
                    // PaintLineSingle, PaintLineTran and PaintLineDouble's outer ring.
                    Painter.all[x + (int)offset.x, y + (int)offset.y] = 100;
                    cols[y * width + x] = col;
                }
            }
        }
        tex.SetPixels((int)offset.x, (int)offset.y, width, height, cols);
        return tex;
    }

    //绘制图片
    public static Texture PaintPic(Vector2 from, Texture2D stamp, Texture2D tex)
    {



        int x = stamp.width;
        int y = stamp.height;
        int xx = (int)from.x;
        int yy = (int)from.y;

        // The stamp is centred on `from`. A negative corner is clamped to 0, so a stamp near the
        // left or bottom edge shifts inward instead of being cut.
        int x1 = xx - (x / 2);
        if (x1 < 0)
        {
            x1 = 0;
        }



        int y1 = yy - (y / 2);
        if (y1 < 0)
        {
            y1 = 0;
        }


        // If the stamp would cross the right or top edge, nothing is drawn and tex is returned
        // unchanged, because GetPixels would otherwise ask for pixels outside the texture.
        if (x1 + x > tex.width)
        {
            return tex;
        }
        if (y1 + y > tex.height)
        {
            return tex;
        }

        // Both arrays are row-major and hold x·y entries, so index i addresses the same relative
        // pixel in the stamp and in the texture.
        Color[] texs = stamp.GetPixels();
        Color[] texColorArr = tex.GetPixels(x1, y1, x, y);
        for (int i = 0; i <= texs.Length - 1; i++)
        {
            // Each colour channel mixes the existing colour, scaled by (1 − stamp alpha) and by
            // its own alpha, with the stamp colour scaled by the stamp alpha; alpha combines as 1
            // − (1 − da)(1 − sa). Example: existing r 0.2 at alpha 1 and stamp r 1 at alpha 0.5
            // give r 0.6 and alpha 1.
            texColorArr[i].r = texColorArr[i].r * (1 - texs[i].a) * texColorArr[i].a + texs[i].r * texs[i].a;
            texColorArr[i].g = texColorArr[i].g * (1 - texs[i].a) * texColorArr[i].a + texs[i].g * texs[i].a;
            texColorArr[i].b = texColorArr[i].b * (1 - texs[i].a) * texColorArr[i].a + texs[i].b * texs[i].a;
            texColorArr[i].a = 1 - (1 - texColorArr[i].a) * (1 - texs[i].a);
        }



        tex.SetPixels(x1, y1, x, y, texColorArr);
        return tex;
    }
}
