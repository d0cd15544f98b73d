/* Stand-in for the native cross-promotion library xpromo_unity that xpromo.cs imports: it keeps the
   UIs by id with their state (0 minimized/closed, 100 shown), draws nothing and prints what it is told.
   The landing page opens shown and a tap closes it; the more-games screen opens minimized, SetUIState
   shows it and a tap or the back key closes it; the upsell screen opens shown with its buttons buy,
   unlock and close in a row along its top (x 20-220, 220-420, 420-620, y 20-120, from the top left),
   and a tap on one passes it on as the real library does, through the engine's send-message call
   registered with xpromoSetSendMessage. */
#include <stdio.h>
#include <string.h>

enum { LANDING, MOREGAMES, UPSELL, MAX_UI = 64 };
static struct { int id, kind, state; } uis[MAX_UI];
static int next_id = 1, inited;
static void (*send_message)(const char *obj, const char *method, const char *msg);

static int find(int id) { for (int i = 0; i < MAX_UI; i++) if (id && uis[i].id == id) return i; return -1; }

static int create(int kind, int state)
{
	if (!inited) return 0;
	int i;
	for (i = 0; i < MAX_UI && uis[i].id; i++);
	if (i == MAX_UI) return 0;
	uis[i].id = next_id++; uis[i].kind = kind; uis[i].state = state;
	return uis[i].id;
}

int xpromoInitialize(const char *client, const char *xpromo_zip, const char *upsell_zip)
{
	printf("xpromo: initialized for %s (%s, %s)\n", client, xpromo_zip, upsell_zip); fflush(stdout);
	return inited = 1;
}
void xpromoShutdown(void) { memset(uis, 0, sizeof uis); inited = 0; }
void xpromoSuspend(void) { printf("xpromo: suspended\n"); fflush(stdout); }
void xpromoResume(void) { printf("xpromo: resumed\n"); fflush(stdout); }
void xpromoReport(const char *s) { printf("xpromo report: %s", s); fflush(stdout); }
void xpromoTellAFriend(void) { printf("xpromo: tell-a-friend page\n"); fflush(stdout); }

int xpromoCreateMoreGamesUI(void) { return create(MOREGAMES, 0); }
int xpromoCreateLandingPageUI(void) { return create(LANDING, 100); }
int xpromoCreateUpsellScreenUI(void)
{
	printf("xpromo: upsell screen: buy (20-220, 20-120), unlock (220-420, 20-120), close (420-620, 20-120)\n"); fflush(stdout);
	return create(UPSELL, 100);
}
void xpromoRenderUI(int ui) { (void)ui; }
int xpromoGetUIState(int ui) { int i = find(ui); return i < 0 ? 0 : uis[i].state; }
int xpromoSetUIState(int ui, int state) { int i = find(ui); if (i < 0) return 0; uis[i].state = state; return 1; }
int xpromoDestroyUI(int ui) { int i = find(ui); if (i < 0) return 0; uis[i].id = 0; return 1; }

void xpromoOnPointerPressed(int ui, int x, int y) { (void)ui; (void)x; (void)y; }
void xpromoOnPointerMoved(int ui, int x, int y) { (void)ui; (void)x; (void)y; }
void xpromoOnPointerReleased(int ui, int x, int y)
{
	static const char *buttons[] = { "buy", "unlock", "close" };
	int i = find(ui);
	if (i < 0) return;
	if (uis[i].kind != UPSELL) { uis[i].state = 0; return; }
	if (uis[i].state && send_message && y >= 20 && y < 120 && x >= 20 && x < 620)
		send_message("xpromo", "OnButtonPressed", buttons[(x - 20) / 200]);
}
int xpromoOnKeyPressed(int ui, int key) { (void)key; return xpromoGetUIState(ui) != 0; }
int xpromoOnKeyReleased(int ui, int key) { (void)key; int i = find(ui); if (i < 0 || !uis[i].state) return 0; uis[i].state = 0; return 1; }

/* The stand-in makes no images, so there are no pixels to hand over. */
void xpromoFillTextureData(void *data) { (void)data; }

void xpromoSetSendMessage(void (*send)(const char *, const char *, const char *)) { send_message = send; }
