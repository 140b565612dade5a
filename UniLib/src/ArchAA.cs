/*
 * Builds a size-by-size alpha mask of a quarter disc. The buffer is cleared, DrawAAArch plots an
 * antialiased arc of radius size around the index-0 corner, and a row pass then fills the inside
 * of the arc opaque. Pixels are indexed column + row * size.
 */
using UnityEngine;

public class ArchAA {
	private Color32[] pixels;
	private int[] D;

	private int size = 128;
	private int I = 255;
	private int A = 3;

	public ArchAA() {
		InitD();
	}

	public Color32[] GetArch(int inSize) {
		size = inSize;
		pixels = new Color32[size * size];
		int i;
		for (int x = 0; x < size; x++) {
			int y1 = x * size;
			for (int y = 0; y < size; y++) {
				i = y + y1;
				pixels[i].r = pixels[i].g = pixels[i].b = 0;
				pixels[i].a = 0;
			}
		}

		DrawAAArch(size);
		var previousPixelIsEmpty = false;
		// Within each row, scanning down to column 0, every transparent pixel after the first
		// drawn one becomes opaque, while arc pixels keep their blended alpha.
		for (int x = size - 1; x >= 0; x--) {
			int y1 = x * size;
			for (int y = size - 1; y >= 0; y--) {
				i = y + y1;
				
				if (pixels[i].a == 0) {
					if (previousPixelIsEmpty) {
						pixels[i].a = 255;
					}
				}
				else {
					previousPixelIsEmpty = true;
				}
			}
			previousPixelIsEmpty = false;
		}

		return pixels;
	}

	void RasterCircle(int x0, int y0, int radius) {
		int f = 1 - radius;
		int ddF_x = 1;
		int ddF_y = -2 * radius;
		int x = 0;
		int y = radius;

		PutPixel(x0, y0 + radius, 255);
		PutPixel(x0, y0 - radius, 255);
		PutPixel(x0 + radius, y0, 255);
		PutPixel(x0 - radius, y0, 255);

		while (x < y) {
			if (f >= 0) {
				y--;
				ddF_y += 2;
				f += ddF_y;
			}
			x++;
			ddF_x += 2;
			f += ddF_x;

			PutPixel(x0 + x, y0 + y, 255);
			PutPixel(x0 - x, y0 + y, 255);
			PutPixel(x0 + x, y0 - y, 255);
			PutPixel(x0 - x, y0 - y, 255);
			PutPixel(x0 + y, y0 + x, 255);
			PutPixel(x0 - y, y0 + x, 255);
			PutPixel(x0 + y, y0 - x, 255);
			PutPixel(x0 - y, y0 - x, 255);
		}
	}

	static int[] POWERS_OF_TEN = { 1, 10, 100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000 };

	void PutPixel(int x, int y, int alpha = 255) {
		pixels[x + y * size].a = (byte)alpha;
	}
	
	void InitD() {
		int D_size = POWERS_OF_TEN[A * 2];
		D = new int[D_size];
		for (int x = 0; x < D_size; ++x) {
			int dx = (int)(I * Mathf.Sqrt(x)) % I;
			D[x] = dx == 0 ? 0 : I - dx;
		}
		D[0] = 0;
	}

	void DrawAAArch(int r) {
		int cx = 0;
		int cy = r;
		int oldD = 0;
		while (cx < cy) {
			int D_result = D[r * r - cx * cx];
			// A falling D means the root crossed an integer, so the arc steps one row inward.
			if (D_result < oldD) cy--;
			PutPixel(cy - 1, cx, I - D_result);
			PutPixel(cx, cy - 1, I - D_result);
			cx++;
			oldD = D_result;
		}
	}
}
