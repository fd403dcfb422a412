#ifndef _FPPA1_H
#define _FPPA1_H

void	FPPA1 (void);
void	Commutation (void);

#endif
